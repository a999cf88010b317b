/*
 * Only the first length slots of a byte array are used. Every Append calls EnsureCapacity first,
 * then writes each char as its low 8 bits. Reads widen each byte back to char, and ToString
 * decodes the used slots as ASCII. Clear, ToUpper and the indexer setter change the array in
 * place, while SubSequence and ConvertTo build new objects.
 */
using System;
using System.Text;

namespace Bio.Seq
{
    /// <summary>
    /// Stores one byte per residue in a growing array, so a long sequence needs about half the
    /// memory of a .NET string and appending costs amortized constant time.
    /// </summary>
    public class Sequence_ByteArray : ISequence
    {
        /// <summary>
        /// Slots from length onward hold no residues, though stale bytes left by Clear may remain
        /// there.
        /// </summary>
        private byte[] seq;
        /// <summary>
        /// Number of used slots, and also the index where the next Append writes.
        /// </summary>
        private int length = 0;


        public Sequence_ByteArray()
            : this(16)
        {
        }

        public Sequence_ByteArray(int capacity)
        {
            // Keeps at least one slot, so an empty initial string or a zero capacity still gives
            // an array, and a negative capacity never reaches the array constructor.
            seq = new byte[Math.Max(capacity, 1)];
        }

        public Sequence_ByteArray(string initialSequence)
            : this(initialSequence.Length)
        {
            Append(initialSequence);
        }


        private void EnsureCapacity(int required)
        {
            if (required <= seq.Length) return;
            // Grows to the larger of the needed size and double the current size: with 16 slots
            // full, appending 5 grows to 32, while appending 40 grows straight to 56.
            Capacity = Math.Max(required, seq.Length * 2);
        }

        public bool Append(string toAppend)
        {
            EnsureCapacity(length + toAppend.Length);
            for (int i = 0; i < toAppend.Length; i++)
                seq[length++] = (byte)toAppend[i];
            return true;
        }

        public bool Append(ISequence toAppend)
        {
            EnsureCapacity(length + toAppend.Length);
            for (int i = 0; i < toAppend.Length; i++)
                seq[length++] = (byte)toAppend[i];
            return true;
        }

        public bool Append(char toAppend)
        {
            EnsureCapacity(length + 1);
            seq[length++] = (byte)toAppend;
            return true;
        }

        public bool Append(char[] toAppend)
        {
            EnsureCapacity(length + toAppend.Length);
            foreach (char c in toAppend)
                seq[length++] = (byte)c;
            return true;
        }

        public bool Append(byte toAppend)
        {
            EnsureCapacity(length + 1);
            seq[length++] = toAppend;
            return true;
        }

        public bool Append(byte[] toAppend)
        {
            EnsureCapacity(length + toAppend.Length);
            Array.Copy(toAppend, 0, seq, length, toAppend.Length);
            length += toAppend.Length;
            return true;
        }


        /// <summary>
        /// Compares character by character through both indexers, so any ISequence implementation
        /// can be compared; a null argument throws instead of returning false.
        /// </summary>
        public bool Equals(ISequence compare)
        {
            if (compare == null) throw new ArgumentNullException("compare");
            if (compare.Length != Length) return false;
            for (int i = 0; i < compare.Length; i++)
                if (compare[i] != this[i]) return false;
            return true;
        }


        /// <summary>
        /// The number of residues the array holds before it grows; never set below the length.
        /// </summary>
        public int Capacity
        {
            get
            {
                return seq.Length;
            }
            set
            {
                // Requests below the used length, or equal to the current size, do nothing, so
                // resizing never drops residues; after Clear, a request of 0 gives a one-slot
                // array.
                if (value < length || value == seq.Length) return;
                byte[] larger = new byte[Math.Max(value, 1)];
                Array.Copy(seq, larger, length);
                seq = larger;
            }
        }


        public int Length
        {
            get
            {
                return length;
            }
        }


        public ISequence NewSequence()
        {
            return new Sequence_ByteArray();
        }

        public ISequence NewSequence(string initialSequence)
        {
            return new Sequence_ByteArray(initialSequence);
        }


        /// <summary>
        /// Copies the range into a new array of exactly that size; on a length of 10, start 8 with
        /// length 3 fails CheckRange because 11 exceeds 10.
        /// </summary>
        public ISequence SubSequence(int startPosition, int length)
        {
            CheckRange(startPosition, length);
            Sequence_ByteArray sub = new Sequence_ByteArray(length);
            Array.Copy(seq, startPosition, sub.seq, 0, length);
            sub.length = length;
            return sub;
        }


        public string ToString(int startPosition, int length)
        {
            CheckRange(startPosition, length);
            return Encoding.ASCII.GetString(seq, startPosition, length);
        }

        public override string ToString()
        {
            return Encoding.ASCII.GetString(seq, 0, length);
        }


        private void CheckRange(int startPosition, int length)
        {
            if (startPosition < 0 || length < 0 || startPosition + length > this.length)
                throw new ArgumentOutOfRangeException("startPosition");
        }


        public char this[int index]
        {
            get
            {
                // An index at or past length throws even when the array has room, which keeps
                // stale slots hidden.
                if (index >= length) throw new IndexOutOfRangeException();
                return (char)seq[index];
            }

            set
            {
                if (index >= length) throw new IndexOutOfRangeException();
                seq[index] = (byte)value;
            }
        }


        /// <summary>
        /// Clears the sequence to be empty; the capacity is kept.
        /// </summary>
        public void Clear()
        {
            length = 0;
        }


        /// <summary>
        /// Goes through the string form, so the target type's NewSequence builds the result from a
        /// full copy.
        /// </summary>
        public ISequence ConvertTo(ISequence toConvert)
        {
            return toConvert.NewSequence(ToString());
        }


        /// <summary>
        /// Converts the sequence contents to upper case, in place.
        /// </summary>
        public void ToUpper()
        {
            // Only bytes from a to z change, by subtracting 32: c (99) becomes C (67).
            for (int i = 0; i < length; i++)
                if (seq[i] >= (byte)'a' && seq[i] <= (byte)'z')
                    seq[i] = (byte)(seq[i] - ('a' - 'A'));
        }

    }
}
