/*
 * Declares the residue operations that each sequence storage must provide: appending strings,
 * characters, bytes or other sequences, indexed access, sub-ranges, conversion to another storage,
 * and clearing or upper-casing.
 */
using System;

namespace Bio.Seq
{
    /// <summary>
    /// The residues of a sequence, whatever storage holds them (string, merged string, byte array).
    /// </summary>
    public interface ISequence
    {
        bool Append(string toAppend);
        bool Append(ISequence toAppend);
        bool Append(char toAppend);
        bool Append(char[] toAppend);
        bool Append(byte toAppend);
        bool Append(byte[] toAppend);
        bool Equals(ISequence compare);
        int Capacity { get; set; }
        int Length { get; }
        ISequence NewSequence();
        ISequence NewSequence(string initialSequence);
        ISequence ConvertTo(ISequence toConvert);
        ISequence SubSequence(int startPosition, int length);
        string ToString(int startPosition, int length);
        char this[int index] { get; set; }
        void Clear();
        /// <summary>
        /// Returns nothing, so any upper-casing has to change this instance rather than give back a
        /// new sequence.
        /// </summary>
        void ToUpper();
    }
}
