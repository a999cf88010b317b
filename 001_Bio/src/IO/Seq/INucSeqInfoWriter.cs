/*
 * Contract for writing lists of nucleotide sequence infos, with Close.
 */
using System.Collections.Generic;
using Bio.Seq;

namespace Bio.IO.Seq
{
    public interface INucSeqInfoWriter
    {
        void WriteSequenceInfos(List<INucSeqInfo> sequenceInfos);
        void Close();
    }
}
