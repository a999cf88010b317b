/*
 * A named sequence placed on a parent that links to its parent and child sequences, reports base
 * counts and GC percent, carries a quality sequence and an untyped tag, and can produce an
 * INucSeqInfo summary.
 */
namespace Bio.Seq
{
    public interface INucleotideSequence : IPositionableSimpleSequence
    {
        INucleotideSequence ParentSequence { get; set; }
        INucleotideSequence[] ChildSequence { get; set; }
        int Count_CG { get; }
        int Count_ATU { get; }
        int Count_A { get; }
        int Count_T { get; }
        int Count_U { get; }
        int Count_C { get; }
        int Count_G { get; }
        int Count_N { get; }
        int Count_Special { get; }
        int Count_Invalid { get; }
        double GC_Percent { get; }
        INucSeqInfo ExtractNucSeqInfo();
        QualitySequence QualitySequence { get; set; }
        object Tag { get; set; }
    }
}
