/*
 * Builds a word index over nucleotide database sequences by cutting each sequence into
 * back-to-back words of wordsize bases, so neighbouring words never share a base, and maps each
 * word to the list of places where it occurs. Either overload fills a DNADictionary keyed by word.
 * It then sets to null every word whose hit count reaches a cutoff, which drops repeated and
 * low-complexity words. The cutoff is scaled from the expected count per word. Wordsize and
 * Stepsize both report the word length, because indexed words start only at multiples of it.
 */
using System;
using System.Collections.Generic;
using Bio.Alignment;
using Bio.Seq;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// This class creates the wordHashtable based upon methodology reported in Altschul1997.pdf  Section "Hashing the Database"
    /// Doesn't allow overlapping versions of words. 
    /// Removes low complexity regions based upon expected word frequency. 
    /// </summary>
    public class BlastHashProcessor_NonOverlapping : IBlastHashtableConstructor
    {
        /// <summary>
        /// Word length in bases; it also sets the dictionary size (4^wordsize possible words) and
        /// the stride between indexed words.
        /// </summary>
        private int wordsize; 
        /// <summary>
        /// Multiplier on the expected hits per word; a word is dropped once its hit count reaches
        /// this times the average, and the cutoff is never below 5.
        /// </summary>
        private int lowComplexityCutoff; 
        public BlastHashProcessor_NonOverlapping(int wordsize, int lowComplexityCutoff)
        {
            this.wordsize = wordsize; 
            this.lowComplexityCutoff = lowComplexityCutoff; 
        }

        /// <summary>
        /// Constructs a blast-type non-overlaping hash table. 
        /// </summary>
        /// <param name="databaseSequences"></param>
        /// <returns></returns>
        public DNADictionary<List<BlastHashSeed>> GetBlastHashtable(List<NucleotideSequence> databaseSequences)
        {
            DNADictionary<List<BlastHashSeed>> wordHash = new DNADictionary<List<BlastHashSeed>>(wordsize);

            // Each seed stores its sequence index, so the list must hold fewer than
            // ushort.MaxValue (65535) sequences; a larger list throws before any indexing.
            if (databaseSequences.Count >= ushort.MaxValue)
            {
                throw new ArgumentOutOfRangeException(String.Format("Error in BlastHashProcessor.GetBlastHahstable(); the number of sequences exceeds the maximum allowed value {0}", ushort.MaxValue));
            }

            long nucCount = 0;
            for (int i = 0; i < databaseSequences.Count; i++)
            {
                ISequence db = databaseSequences[i].Sequence;
                nucCount += db.Length;
                //Non-overlapping; Jump by Wordsize
                for (int nuc = 0; nuc < db.Length - wordsize + 1; nuc += wordsize)
                {
                    // Words start at 0, wordsize, 2*wordsize and so on while a full word still
                    // fits; with length 25 and wordsize 11, words start at 0 and 11, and bases 22
                    // to 24 are never indexed.
                    ISequence word = db.SubSequence(nuc, wordsize);
                    // A word seen before gets its (sequence, offset) seed appended; a new word
                    // gets a fresh one-element list.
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
            int hashes = (int)(Math.Pow(4, wordsize)); 
            // Expected hits per word is the number of whole words over the number of possible
            // words, and the long division truncates first; 1,000,000 bases at wordsize 11 gives
            // 90909 words, 90909 / 4194304 ≈ 0.0217, and a factor of 100 gives 2, which the floor
            // raises to 5.
            double averageHash = (double)(nucCount / wordsize) / hashes; 
            int cutoff = (int)(averageHash * lowComplexityCutoff);
            if (cutoff < 5)
            {
                cutoff = 5; 
            }
            for (int hash = 0; hash < hashes; hash++)
            {
                if (wordHash.GetValueForHash(hash) != null)
                {
                    if (wordHash.GetValueForHash(hash).Count >= cutoff)
                    {
                        // Over-frequent words are set to null rather than removed, so readers of
                        // the table must treat a null list as no hits, as BlastN.GetSeeds does.
                        wordHash[hash] = null; 
                    }
                }
            }
            return wordHash; 
        }

        /// <summary>
        /// Constructs a blast-type non-overlaping hash table. 
        /// </summary>
        /// <param name="databaseSequence"></param>
        /// <returns></returns>
        public DNADictionary<List<BlastHashSeed>> GetBlastHashtable(NucleotideSequence databaseSequence)
        {
            DNADictionary<List<BlastHashSeed>> wordHash = new DNADictionary<List<BlastHashSeed>>(wordsize);
           
            ISequence db = databaseSequence.Sequence;

            //Non-overlapping; Jump by Wordsize
            for (int nuc = 0; nuc < db.Length - wordsize + 1; nuc += wordsize)
            {
                ISequence word = db.SubSequence(nuc, wordsize);
                if (wordHash.ContainsKey(word))
                {
                    // Single-sequence form: seeds carry only the offset, with no sequence index,
                    // and there is no sequence-count check.
                    wordHash[word].Add(new BlastHashSeed(nuc));

                }
                else
                {
                    List<BlastHashSeed> value = new List<BlastHashSeed>();
                    value.Add(new BlastHashSeed(nuc));
                    wordHash.Add(word, value);
                }
            }
            int hashes = (int)(Math.Pow(4, wordsize));
            // Same cutoff rule as the list overload, using this one sequence's length.
            double averageHash = (double)(db.Length / wordsize) / hashes;
            int cutoff = (int)(averageHash * lowComplexityCutoff);
            if (cutoff < 5)
            {
                cutoff = 5;
            }
            for (int hash = 0; hash < hashes; hash++)
            {
                if (wordHash.GetValueForHash(hash) != null)
                {
                    if (wordHash.GetValueForHash(hash).Count >= cutoff)
                    {
                        wordHash[hash] = null;
                    }
                }
            }
            return wordHash;
        }

        

        public int Wordsize
        {
            get { return wordsize; }
        }

        /// <summary>
        /// Equal to the word size because indexed words are spaced one whole word apart.
        /// </summary>
        public int Stepsize
        {
            get { return wordsize; }
        }
    }
}
