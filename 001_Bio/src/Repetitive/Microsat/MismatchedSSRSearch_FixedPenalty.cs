using Bio.Seq;

namespace Bio.Repetitive.Microsat
{
    /// <summary>
    /// Imperfect SSRs where a mismatched base costs mismatchPenalty points whatever the motif
    /// length. N counts as a mismatched base; a partial unit at either end belongs to the SSR as
    /// far as its bases fit (see MismatchedSSRSearch_Base).
    /// </summary>
    public class MismatchedSSRSearch_FixedPenalty : MismatchedSSRSearch_Base
    {
        private int mismatchPenalty;

        public MismatchedSSRSearch_FixedPenalty(INucleotideSequence sequence, int requiredScore, int seedMinLength, int seedMinRep, int mmao, int mismatchPenalty)
            : base(sequence, requiredScore, seedMinLength, seedMinRep, mmao, SSRSearchMode.MisMatchFixedPenalty)
        {
            this.mismatchPenalty = mismatchPenalty;
        }

        protected override int MismatchPenalty(int motifLength)
        {
            return this.mismatchPenalty;
        }
    }
}
