using System;
using System.Collections.Generic;
using System.Linq;
using Bio.Seq;

namespace Bio.IO.Seq
{
    /// <summary>
    /// Produces count random sequences of the given length. contentGC is the target GC percentage.
    /// </summary>
    public class RandomGenerater_NucleotideSequence : ISequenceReader<NucleotideSequence>
    {
        /// <summary>
        /// Not threaded!!!
        /// </summary>
        public RandomGenerater_NucleotideSequence(int count, int length, int contentGC, int buffer)
            : this(count, length, contentGC)
        {
            // The chained constructor has already run, so a custom buffer applies only to lengths
            // below 200,000. Longer sequences keep a batch size of 10 or 1.
            if (this.length < 200000)
                this.bufferSize = buffer;
        }

        private int bufferSize = 5000;
        private int contentGC;
        private int count;
        private int actualCount;
        private int length;
        private ISequence sequencePrototype = SequenceFactory.GetDefaultSequence();
        // Seeded from the clock once per generator, so successive calls go on with the same
        // random series instead of starting it again.
        private Random rand = new Random((int)DateTime.Now.Ticks);

        public RandomGenerater_NucleotideSequence(int count, int length, int contentGC)
        {
            this.contentGC = contentGC;
            this.length = length;
            this.count = count;
            // Long sequences limit how many are generated per call.
            if (length > 2000000)
                this.bufferSize = 1;
            else if (length > 200000)
                this.bufferSize = 10;
        }


        public List<NucleotideSequence> GetSequences()
        {
            List<NucleotideSequence> l = new List<NucleotideSequence>(this.bufferSize);
            // actualCount persists across calls, so once count sequences have been produced every
            // later call returns an empty list.
            while (l.Count < this.bufferSize && this.actualCount < this.count)
            {
                ISequence s = SequenceFactory.GetDefaultSequence(); //STAYS DEFAULT SEQUENCE!!
                double currentGC = 0d; //current %GC
                int gcCounter = 0;
                double targetGC = this.contentGC;
                int neededGC = this.contentGC; //current GC

                for (int i = 0; i < this.length; i++)
                {
                    // With probability neededGC percent, appends C or G with equal chance.
                    if (rand.Next(1, 101) <= neededGC)
                    {
                        if (rand.Next(1, 3) == 1)
                            s.Append('C');
                        else
                            s.Append('G');
                        gcCounter++;
                        currentGC = (double)(gcCounter * 100) / s.Length;
                    }
                    else
                    {
                        if (rand.Next(1, 3) == 1)
                            s.Append('A');
                        else
                            s.Append('T');
                        currentGC = (double)(gcCounter * 100) / s.Length;
                    }
                    // Recomputes the GC percentage needed in the remaining bases to hit the target
                    // overall. For example, length 100, target 50, and 8 GC in the first 10 bases
                    // (80%) give (5000 - 800) / 90 = 46.67, truncated to 46. On the last base the
                    // divisor is zero, but neededGC is not used again.
                    neededGC = (int)((targetGC * this.length - currentGC * s.Length) / (this.length - s.Length));
                }
                // The sequence number is zero-based.
                l.Add(new NucleotideSequence("random_sequence;gc-content_"+this.contentGC+";sequence_number_"+this.actualCount,s));
                this.actualCount++;
            }
            return l;
        }


        public ISequence SequencePrototype
        {
            get
            {
                return this.sequencePrototype;
            }
            set
            {
                this.sequencePrototype = value;
            }
        }
        public void Close()
        {
        }
    }
}
