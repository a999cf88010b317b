/*
 * Contract for writing lists of any ISimpleSequence type, with Close.
 */
using System.Collections.Generic;
using Bio.Seq;

namespace Bio.IO.Seq
{
    public interface ISequenceWriter<T> where T : ISimpleSequence
    {
        void WriteSequences(List<T> sequences);
        void Close();
    }
}
