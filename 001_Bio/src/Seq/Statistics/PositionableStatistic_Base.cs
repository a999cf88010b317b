using System.Collections.Generic;

namespace Bio.Seq.Statistics
{
    /// <summary>
    /// The statistics of positioned nucleotide sequences (SSRs, couples): counts, lengths and
    /// densities, as NucleotideSequenceStatistic_Base computes them.
    /// </summary>
    public abstract class PositionableStatistic_Base<TNucleotideSequence> : NucleotideSequenceStatistic_Base<TNucleotideSequence>
        where TNucleotideSequence : INucleotideSequence
    {
        public PositionableStatistic_Base() : base() { }
        public PositionableStatistic_Base(List<TNucleotideSequence> toInvestigate) : base(toInvestigate) { }
        public PositionableStatistic_Base(List<TNucleotideSequence> toInvestigate, INucSeqInfo nucSeqInfo) : base(toInvestigate, nucSeqInfo) { }
    }
}
