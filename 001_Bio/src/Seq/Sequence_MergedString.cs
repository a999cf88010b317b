/*
 * Stores a sequence's characters in one of two forms: a StringBuilder while it is being edited and
 * a string while it is being read. Appends, the indexer setter and ToUpper move it to build mode.
 * The indexer getter, Equals, SubSequence and both ToString overloads move it to string mode. Each
 * switch copies the whole content. Only one of seqBuild and seqStr holds the data at a time, and
 * buildmode says which one. Bytes are widened to chars with the same code.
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
    public class Sequence_MergedString : ISequence
    {
        /// <summary>
        /// Holds the content in build mode; it is null in string mode.
        /// </summary>
        private StringBuilder seqBuild;
        /// <summary>
        /// Holds the content in string mode; it is null in build mode.
        /// </summary>
        private string seqStr = "";

        /// <summary>
        /// Says which of the two fields is live, and every member checks it before touching either
        /// field.
        /// </summary>
        private bool buildmode = true;


        /// <summary>
        /// The initial seqStr is empty, so converting it gives an empty builder and leaves the
        /// object in build mode.
        /// </summary>
        public Sequence_MergedString()
        {
            ToBuildMode();
        }


        /// <summary>
        /// ToBuildMode runs first only to set the flag and null seqStr; its builder is then
        /// replaced by one holding initialSequence. A null initialSequence gives an empty builder.
        /// </summary>
        public Sequence_MergedString(string initialSequence)
        {
            ToBuildMode();
            seqBuild = new StringBuilder(initialSequence);
        }
        

        public bool Append(string toAppend)
        {
            if (!buildmode) ToBuildMode();
            seqBuild.Append(toAppend);
            return true;
        }

        public bool Append(ISequence toAppend)
        {
            if (!buildmode) ToBuildMode();
            seqBuild.Append(toAppend.ToString());
            return true;
        }

        public bool Append(char toAppend)
        {
            if (!buildmode) ToBuildMode();
            seqBuild.Append(toAppend);            
            return true;
        }

        public bool Append(char[] toAppend)
        {
            if (!buildmode) ToBuildMode();
            seqBuild.Append(toAppend);
            return true;
        }

        public bool Append(byte toAppend)
        {
            if (!buildmode) ToBuildMode();
            seqBuild.Append((char)toAppend);
            return true;
        }

        /// <summary>
        /// Each byte becomes the char with the same code in the range 0 to 255, so 65 becomes 'A';
        /// no text decoding is applied.
        /// </summary>
        public bool Append(byte[] toAppend)
        {
            if (!buildmode) ToBuildMode();
            
            char[] toAppendChar = new char[toAppend.Length];
            for (int i = 0; i < toAppend.Length; i++) toAppendChar[i] = (char)toAppend[i];

            seqBuild.Append(toAppendChar);
            return true;
        }

     


        /// <summary>
        /// compare;
        /// </summary>
        /// <param name="compare"></param>
        /// <returns></returns>
        public bool Equals(ISequence compare)
        {
            // optimized, as this could well be a frequent operation

            if (buildmode) ToStringMode();

            // The mode switch above runs before this check, so even a null argument leaves the
            // object in string mode.
            if (compare == null) throw new ArgumentNullException("compare");

            // The comparison is char by char and case-sensitive, so "ACGT" and "acgt" are not
            // equal.
            if (compare.Length != Length) return false;
            for (int i = 0; i < compare.Length; i++)
                if (compare[i] != this[i]) return false;
            return true;
        }


        /// <summary>
        /// In string mode, Capacity reports the length and the setter does nothing. In build mode
        /// it maps to StringBuilder.Capacity, which throws if set below the current length.
        /// </summary>
        public int Capacity
        {
            get
            {
                if (buildmode) return seqBuild.Capacity;
                else return seqStr.Length;
            }

            set
            {
                if (buildmode) seqBuild.Capacity = value;
            }
        }


        public ISequence NewSequence()
        {
            return new Sequence_MergedString();
        }

        public ISequence NewSequence(string initialSequence)
        {
            return new Sequence_MergedString(initialSequence);
        }

        /// <summary>
        /// toConvert is used only to call NewSequence; the new sequence gets this text and has
        /// toConvert's type.
        /// </summary>
        public ISequence ConvertTo(ISequence toConvert)
        {
            return toConvert.NewSequence(this.ToString());
        }


        public int Length
        {
            get
            {
                if (buildmode) return seqBuild.Length;
                else return seqStr.Length;
            }
        }
        

        /// <summary>
        /// Substring throws ArgumentOutOfRangeException when startPosition or length reaches
        /// outside the content.
        /// </summary>
        public ISequence SubSequence(int startPosition, int length)
        {
            if (buildmode) ToStringMode();
            return new Sequence_MergedString(seqStr.Substring(startPosition, length));
        }



        public string ToString(int startPosition, int length)
        {
            if (buildmode) ToStringMode();
            return seqStr.Substring(startPosition, length);
        }


        public override string ToString()
        {
            if (buildmode) ToStringMode();
            return seqStr;
        }
     


        /// <summary>
        /// Reads and writes switch to opposite modes, so a loop that reads and then writes each
        /// position copies the whole sequence twice per step.
        /// </summary>
        public char this[int index]
        {
            get
            {
                if (buildmode) ToStringMode();
                return seqStr[index];
            }

            set
            {
                if (!buildmode) ToBuildMode();
                seqBuild[index] = value;
            }
        }


        /// <summary>
        /// Clears the sequence to be empty.
        /// </summary>
        public void Clear()
        {
            // Resets both fields and forces build mode whatever the previous mode was. GC.Collect
            // runs a full, blocking garbage collection on every call.
            seqBuild = new StringBuilder("");
            seqStr = "";
            GC.Collect();
            buildmode = true;
        }


        /// <summary>
        /// Converts the sequence contents to upper case, in place.
        /// </summary>
        public void ToUpper()
        {
            if (!buildmode) ToBuildMode();
            // Invariant casing makes the result independent of the current culture; for example,
            // 'i' becomes 'I' even under Turkish settings.
            for (int i = 0; i < this.Length; i++)
                seqBuild[i] = char.ToUpperInvariant(seqBuild[i]);           
        }


        /// <summary>
        /// Must run only in build mode; in string mode seqBuild is null and the ToString call
        /// throws.
        /// </summary>
        private void ToStringMode()
        {
            buildmode = false;
            seqStr = seqBuild.ToString();
            seqBuild = null;
        }

        /// <summary>
        /// Callers check buildmode first, except the constructors, where seqStr still holds its
        /// empty initial value. Calling this in build mode would replace the content with an empty
        /// builder, because seqStr is null then.
        /// </summary>
        private void ToBuildMode()
        {
            buildmode = true;
            seqBuild = new StringBuilder(seqStr);
            seqStr = null;
        }


    }
}
