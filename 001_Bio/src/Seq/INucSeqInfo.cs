/*
 * Describes a nucleotide sequence without its residues: its names, its place on a parent, its
 * validator and its counts of each base kind. It extends ISeqInfo, the type that one
 * ISequenceValidator overload takes, and Copy and Sum each return a new INucSeqInfo.
 */
using System.Collections.Generic;

namespace Bio.Seq
{
    public interface INucSeqInfo : ISeqInfo
    {
        string Name { get; set; }
        List<string> Names { get; set; }
        string ParentName { get; set; }
        bool? IsRoot { get; set; }
        int SequenceCount { get; set; }
        int? Start { get; set; }
        int? End { get; set; }
        ISequenceValidator Validator { get; set; }
        string Comment { get; set; }
        bool IsValid();
        bool? IsUpper { get; set; }
        int Count_C { get; set; }
        int Count_G { get; set; }
        int Count_N { get; set; }
        int Count_U { get; set; }
        int Count_A { get; set; }
        int Count_T { get; set; }
        int Count_Special { get; set; }
        int Count_Invalid { get; set; }
        /// <summary>
        /// These four totals and GC_Percent have no setter here, so callers of this interface can
        /// only read them.
        /// </summary>
        int Count_ATU { get; }
        int Count_CG { get; }
        long Count_ATUCG { get; }
        long Count_AllChar { get; }
        long Length { get; set; }
        double GC_Percent { get; }
        INucSeqInfo Copy();
        INucSeqInfo Sum(INucSeqInfo toAdd);
    }
}
