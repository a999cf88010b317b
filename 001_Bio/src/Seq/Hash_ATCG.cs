using System;

namespace Bio.Seq
{
    /// <summary>
    /// Calculates the hash of a word over the alphabet {A, C, G, T} by direct addressing
    /// 4^wordSize is the maximum number of possible words
    /// </summary>    
    public class Hash_ATCG
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="wordSize"></param>
        public Hash_ATCG(int wordSize)
        {
            //the hash value has to fit into a signed 64 bit integer (Int64)
            // 4^32 is greater than Int64
            if (wordSize > 31)
                throw new IndexOutOfRangeException("Length of the k-mer is to long, maximum length = 31");

            this.wordSize = wordSize;
        }

        /// <summary>
        /// Computes the hash value for the word toHash
        /// </summary>
        /// <param name="toHash">String of DNA nucleotides with the specified word size</param>
        /// <returns>Hash value for the word, null if it contains a character other than A, C, G or T</returns>
        public long? GetHash(string toHash)
        {
            if (toHash.Length != wordSize)
                throw new ArgumentOutOfRangeException("Length of the word is not equal to the specified length");

            long hash = 0;

            for (int i = 0; i < toHash.Length; i++)
            {
                // Each base takes two bits, so the first base ends up in the highest bits. With
                // A=0, T=1, C=2 and G=3, "TC" gives (1 << 2) | 2 = 6.
                hash = hash << 2;

                switch (toHash[i])
                {
                    case 'A': goto case 'a';
                    case 'a':
                        break;

                    case 'T': goto case 't';
                    case 't':
                        hash = hash | 1L;
                        break;

                    case 'C': goto case 'c';
                    case 'c':
                        hash = hash | 2L;
                        break;

                    case 'G': goto case 'g';
                    case 'g':
                        hash = hash | 3L;
                        break;

                    // Returning null at the first other character, such as N, keeps ambiguous
                    // words out of the table.
                    default: return null;
                }                
            }

            return hash;
        }

        /// <summary>
        /// Computes the hash value for the word toHash
        /// </summary>
        /// <param name="toHash">Sequence of DNA nucleotides with the specified word size</param>
        /// <returns>Hash value for the word, null if it contains a character other than A, C, G or T</returns>
        public long? GetHash(ISequence toHash)
        {
            if (toHash.Length != wordSize)
                throw new ArgumentOutOfRangeException("Length of the word is not equal to the specified length");

            long hash = 0;

            for (int i = 0; i < toHash.Length; i++)
            {
                hash = hash << 2;

                switch (toHash[i])
                {
                    case 'A': goto case 'a';
                    case 'a': 
                        break;

                    case 'T': goto case 't';
                    case 't':
                        hash = hash | 1L;
                        break;

                    case 'C': goto case 'c';
                    case 'c':
                        hash = hash | 2L;
                        break;

                    case 'G': goto case 'g';
                    case 'g':
                        hash = hash | 3L;
                        break;

                    default: return null;
                }                
            }

            return hash;
        }

        private int wordSize;
    }
}
