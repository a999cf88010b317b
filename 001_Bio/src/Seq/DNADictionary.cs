/*
 * Stores one value per DNA word of a fixed length in a flat array and uses the Hash_ATCG code as
 * the array index, so a lookup never searches. The hash reads the word in base four with A=0, T=1,
 * C=2 and G=3. For word size 2, "AC" maps to slot 2 and "GT" maps to slot 13.
 */
using System;

namespace Bio.Seq
{
    public class DNADictionary<T>
    {

        public DNADictionary(int wordsize)
        {
            // Word size 15 already needs 4^15 = 1,073,741,824 slots, so larger sizes are refused
            // before anything is allocated.
            if (wordsize > 15)
                throw new ArgumentOutOfRangeException("the wordsize is restricted to 15, with wordsizes >15 the hash table would allocate too much memory, and the conversion int hash=(long)hash would cause inconsistencies");

            this.wordsize = wordsize;

            list = new T[(int)Math.Pow(4.0, wordsize)];
            hash = new Hash_ATCG(wordsize);
        }


        #region public members

        public void Add(ISequence key, T toAdd)
        {
            // GetHash throws when the key length differs from the word size. It returns null when
            // the key holds a letter other than A, C, G or T, and such keys are dropped without
            // notice. A repeated key overwrites the earlier value.
            int? pos = (int?)hash.GetHash(key);

            if (pos != null)
                    list[(int)pos] = toAdd;
                
        }

        public void Add(int hash, T toAdd)
        {
            list[hash] = toAdd;
        }


        public T this[ISequence sequence]
        {
            get
            {
                return list[(int)hash.GetHash(sequence)];
            }
            set
            {
                int? pos = (int?)hash.GetHash(sequence);

                if (pos != null)
                        list[(int)pos] = value;
            }
        }

        public T this[int index]
        {
            get
            {
                
                    return list[index];

            }
            set
            {

                    list[index] = value;
            }
        }        

        public bool ContainsKey(ISequence key)
        {
            // Checking the length first returns false instead of letting GetHash throw for a key
            // of the wrong length.
            if (key.Length != wordsize)
                return false;

            int? pos = (int?)hash.GetHash(key);

            if (pos != null && list[(int)pos] != null)
                    return true;
               
            return false;
        }

        /// <summary>
        /// Returns the table size 4^wordsize, not the number of values that were added.
        /// </summary>
        public int Count{get{ return list.Length; } }

        public T GetValueForHash(int hash)
        {
            return list[hash];
        }

        #endregion

        T[] list;
        Hash_ATCG hash;

        int wordsize;
    }
}
