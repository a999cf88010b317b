/*
 * Builds a word index over nucleotide database sequences from every overlapping window of wordsize
 * bases, mapping each word to the list of offsets where it starts. Both overloads fill a
 * DNADictionary one word at a time and then pass it to RemoveLowComplexity. That method sets to
 * null each word whose hit count reaches a cutoff scaled from the expected count per word.
 * Stepsize is 1 because a word starts at every position.
 */
using System;
using System.Collections.Generic;
using Bio.Seq;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// This class creates the wordHashtable based upon methodology reported in Altschul1997.pdf  Section "Hashing the Database"
    /// This class creates overlapping words.  
    /// Removes "low complexity" words. 
    /// 
    /// </summary>
    public class BlastHashProcessor_Overlapping : IBlastHashtableConstructor
    {
        private int wordsize;
        private int lowComplexityCutoff; 
        public BlastHashProcessor_Overlapping(int wordsize, int lowComplexityCutoff)
        {
            this.wordsize = wordsize;
            this.lowComplexityCutoff = lowComplexityCutoff; 
        }

        /// <summary>
        /// Constructs a blast-type overlapping hash table. 
        /// </summary>
        /// <param name="databaseSequences"></param>
        /// <returns></returns>
        public DNADictionary<List<BlastHashSeed>> GetBlastHashtable(List<NucleotideSequence> databaseSequences)
        {
            DNADictionary<List<BlastHashSeed>> wordHash = new DNADictionary<List<BlastHashSeed>>(wordsize);
            long nucCount = 0; 
            // Seeds store the sequence index, so 65535 or more sequences are refused before any
            // indexing.
            if (databaseSequences.Count >= ushort.MaxValue)  
            {
                throw new ArgumentOutOfRangeException(String.Format("Error in BlastUtility.GetDictionary(); the number of sequences exceeds the maximum allowed value {0}", ushort.MaxValue));
            }
            for (int i = 0; i < databaseSequences.Count; i++)
            {
                
               ISequence db = databaseSequences[i].Sequence;
               nucCount += db.Length; 
                    // Step of one: a sequence of length L yields L - wordsize + 1 words, and none
                    // if L is shorter than wordsize.
                    for (int nuc = 0; nuc < db.Length - wordsize + 1; nuc++)
                    {
                        ISequence word = db.SubSequence(nuc, wordsize);
                        if (wordHash.ContainsKey(word))
                        {
                            wordHash[word].Add(new BlastHashSeed(i, nuc));
                            
                        }
                        else
                        {
                            List<BlastHashSeed> value = new List<BlastHashSeed>(); 
                            value.Add(new BlastHashSeed(i, nuc));
                            wordHash.Add(word, value);
                        }
                    }

            }

            // nucCount is the summed length of all sequences and sets the expected word count.
            return RemoveLowComplexity(wordHash, nucCount);
        }


        /// <summary>
        /// Constructs a blast-type overlapping hash table. 
        /// </summary>
        /// <param name="databaseSequence"></param>
        /// <returns></returns>
        public DNADictionary<List<BlastHashSeed>> GetBlastHashtable(NucleotideSequence databaseSequence)
        {
            DNADictionary<List<BlastHashSeed>> wordHash = new DNADictionary<List<BlastHashSeed>>(wordsize);
       
            ISequence db = databaseSequence.Sequence;
            for (int nuc = 0; nuc < db.Length - wordsize + 1; nuc++)
            {
                ISequence word = db.SubSequence(nuc, wordsize);
                if (wordHash.ContainsKey(word))
                {
                    // Seeds here carry only the offset, without a sequence index.
                    wordHash[word].Add(new BlastHashSeed(nuc));

                }
                else
                {
                    List<BlastHashSeed> value = new List<BlastHashSeed>();
                    value.Add(new BlastHashSeed(nuc));
                    wordHash.Add(word, value);
                }
            }
            return RemoveLowComplexity(wordHash, db.Length);
        }



        public int Wordsize
        {
            get { return wordsize; }
        }

        public int Stepsize
        {
            get { return 1; }
        }

        /// <summary>
        /// Edits the table in place and returns the same object; entries are set to null, not
        /// removed, so callers must treat a null list as no hits.
        /// </summary>
        private DNADictionary<List<BlastHashSeed>> RemoveLowComplexity(DNADictionary<List<BlastHashSeed>> toRemove, long nucCount)
        {
            int hashes = (int)(Math.Pow(4, wordsize));
            // Expected hits per word is (bases - wordsize) over 4^wordsize possible words;
            // 1,000,000 bases at wordsize 11 gives 999989 / 4194304 ≈ 0.238, and a factor of 100
            // gives a cutoff of 23.
            double averageHash = (double)(nucCount - wordsize) / hashes;
            int cutoff = (int)(averageHash * lowComplexityCutoff);
            // With this floor, a word with fewer than 5 hits is always kept, however small the
            // database.
            if (cutoff < 5)
            {
                cutoff = 5;
            }
            // Walks every possible hash from 0 to 4^wordsize - 1, not only the words that were
            // added.
            for (int hash = 0; hash < hashes; hash++)
            {
                if (toRemove.GetValueForHash(hash) != null)
                {
                    if (toRemove.GetValueForHash(hash).Count >= cutoff)
                    {
                        toRemove[hash] = null;
                    }
                }
            }
            return toRemove;
        }
    }

}
