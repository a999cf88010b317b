/*
 * Stores a sequence as a single immutable string that is rebuilt on every change. Appends
 * concatenate, the indexer setter copies the string to a char array and back, and ToUpper replaces
 * the string. Each edit therefore costs time in proportion to the length, while reads go straight
 * to the string. Capacity always reports the length and ignores writes.
 */
using System;
using System.Text;

namespace Bio.Seq
{
    /// <summary>
    /// A new string type avoiding the problems of .NET strings.
    /// Intended to be faster than .NET strings in all operations, 
    /// though slower than the small memory footprint .NET string.
    /// Designed to be as compatible to the .NET string
    /// as possible.
    /// </summary>
    public class Sequence_String : ISequence
    {
        /// <summary>
        /// Starts empty so that Length and the appends work without a constructor argument.
        /// </summary>
        private String seq = "";


        public Sequence_String()
        {
        }


        /// <summary>
        /// The string is kept as given. If null is passed, Length and the indexer throw and
        /// ToString returns null, until an Append turns seq back into a string.
        /// </summary>
        public Sequence_String(string initialSequence)
        {
            seq = initialSequence;
        }


        public bool Append(String toAppend)
        {
            seq += toAppend;
            return true;
        }

        public bool Append(ISequence toAppend)
        {
            seq += toAppend.ToString();
            return true;
        }

        public bool Append(char toAppend)
        {
            seq += toAppend;
            return true;
        }

        /// <summary>
        /// Appends one char at a time, and each step builds a new string, so an array of n chars
        /// costs n copies of the growing sequence.
        /// </summary>
        public bool Append(char[] toAppend)
        {
            foreach (char c in toAppend)
                Append(c);
            return true;
        }

        public bool Append(byte toAppend)
        {
            seq += (char)toAppend;
            return true;
        }

        /// <summary>
        /// Gathers the bytes in a StringBuilder first, so the sequence string is rebuilt once
        /// rather than once per byte.
        /// </summary>
        public bool Append(byte[] toAppend)
        {
            StringBuilder temp = new StringBuilder();
            for (int i = 0; i < toAppend.Length; i++)
                temp.Append((char)toAppend[i]);
            seq += temp.ToString();
            return true;
        }


        public bool Equals(ISequence compare)
        {
            if (compare == null) throw new ArgumentNullException("compare");
            // A length mismatch returns false before any indexing. The comparison after it is
            // case-sensitive, char by char.
            if (compare.Length != Length) return false;
            for (int i = 0; i < compare.Length; i++)
                if (compare[i] != this[i]) return false;
            return true;
        }


        public int Capacity
        {
            get
            {
                return seq.Length;
            }

            set // does nothing
            { }
        }


        public int Length
        {
            get
            {
                return seq.Length;
            }
        }


        public ISequence NewSequence()
        {
            return new Sequence_String();
        }

        public ISequence NewSequence(string initialSequence)
        {
            return new Sequence_String(initialSequence);
        }


        public ISequence SubSequence(int startPosition, int length)
        {
            return new Sequence_String(seq.Substring(startPosition, length));
        }


        public string ToString(int startPosition, int length)
        {
            return seq.Substring(startPosition, length);
        }

        public override string ToString()
        {
            return seq;
        }


        public char this[int index]
        {
            get
            {
                return seq[index];
            }

            // Strings are immutable, so changing one char copies the whole content twice. An index
            // outside 0 to Length-1 throws at the array access and leaves seq unchanged.
            set
            {
                char[] ca = seq.ToCharArray();
                ca[index] = value;
                seq = new string(ca);
            }
        }


        /// <summary>
        /// Clears the sequence to be empty.
        /// </summary>
        public void Clear()
        {
            seq = "";
        }



        public ISequence ConvertTo(ISequence toConvert)
        {
            // Passes the stored string on directly, without copying it first.
            return toConvert.NewSequence(seq);
        }


        /// <summary>
        /// Converts the sequence contents to upper case, in place.
        /// </summary>
        public void ToUpper()
        {
            // Invariant casing keeps the result the same under every current culture.
            seq = seq.ToUpperInvariant();
        }

    }
}
