/*
 * Contract for reading nucleotide sequence infos as lists, with Close.
 */
using System.Collections.Generic;

namespace Bio.IO.Seq
{
    public interface INucSeqInfoReader
    {
        List<Bio.Seq.INucSeqInfo> GetSequences();
        void Close();
    }
}
