using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Bio.Seq;

namespace Bio.IO.Seq
{
    /// <summary>
    /// NOT THREADED!!
    /// </summary>
    public class FastaReaderSequenceChopper<TSimpleSequence> : ISequenceReader<TSimpleSequence>
        where TSimpleSequence : ISimpleSequence, IFastaFileReadable<TSimpleSequence>, new()
    {

        /// <summary>
        /// Each batch holds a single sequence.
        /// </summary>
        private const int bufferSize = 1;
        private readonly ISequenceValidator validator;
        private readonly bool ignoreInvalid;
        private StreamReader sr;
        private ISequence seqTemplate;
        private List<TSimpleSequence> sequences;
        private string name;
        private string comment;
        private ISequence sequence;
        private string previousOverhead;
        private readonly int sequenceSize;
        private readonly int overhead;
        private TSimpleSequence templateSimpleSequence;

        /// <summary>
        /// overhead must be smaller than sequenceSize, or the constructor throws.
        /// </summary>
        public FastaReaderSequenceChopper(
            string path,
            ISequenceValidator validator,
            bool ignoreInvalid,
            int sequenceSize,
            int overhead)
            : this(new StreamReader(path, System.Text.Encoding.ASCII), validator, ignoreInvalid, sequenceSize, overhead)
        {
        }

        public FastaReaderSequenceChopper(
            StreamReader sr,
            ISequenceValidator validator,
            bool ignoreInvalid,
            int sequenceSize,
            int overhead)
            : this()
        {
            this.sr = sr;
            this.ignoreInvalid = ignoreInvalid;
            this.validator = validator;
            this.sequences = new List<TSimpleSequence>(FastaReaderSequenceChopper<TSimpleSequence>.bufferSize);
            this.name = "";

            if (overhead >= sequenceSize)
            {
                throw new ArgumentOutOfRangeException("Overhead > Sequence size");
            }
            this.sequenceSize = sequenceSize;
            this.overhead = overhead;

        }

        /// <summary>
        /// Runs before both public constructors. It sets an empty previousOverhead, the default
        /// template and an empty buffer sequence, and creates the template item through the new()
        /// constraint.
        /// </summary>
        private FastaReaderSequenceChopper()
        {
            this.previousOverhead = "";
            this.templateSimpleSequence = new TSimpleSequence();
            this.seqTemplate = SequenceFactory.GetDefaultSequence();
            this.sequence = this.seqTemplate.NewSequence();
        }

        public FastaReaderSequenceChopper(
            string path,
            ISequenceValidator validator,
            bool ignoreInvalid)
            : this(new StreamReader(path, System.Text.Encoding.ASCII), validator, ignoreInvalid)
        {
        }

        public FastaReaderSequenceChopper(
            StreamReader sr,
            ISequenceValidator validator,
            bool ignoreInvalid)
            : this()
        {
            this.sr = sr;
            this.ignoreInvalid = ignoreInvalid;
            this.validator = validator;
            this.sequences = new List<TSimpleSequence>(FastaReaderSequenceChopper<TSimpleSequence>.bufferSize);
            this.name = "";

            ///default values
            this.sequenceSize = 50000000;
            // Defaults are 50,000,000 for the sequence size and 50 for the overhead, which keeps
            // overhead below sequenceSize.
            this.overhead = 50;
        }


        public ISequence SequencePrototype
        {
            get
            {
                return this.seqTemplate;
            }
            set
            {
                // Setting the prototype also replaces the buffered sequence, discarding anything
                // it held.
                this.seqTemplate = value;
                this.sequence = this.seqTemplate.NewSequence();
            }
        }



        public void Close()
        {
            this.sr.Close();
        }

    }
}
