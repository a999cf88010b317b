using Bio.Seq;

namespace Bio.Repetitive.Microsat
{
    /// <summary>
    /// Perfect SSRs of at least minRep whole units and at least minLength bases (a partial last
    /// unit counts); N ends a repeat (see PerfectSSRSearch_Base).
    /// </summary>
    public class PerfectSSRSearch_MinimumRepeats : PerfectSSRSearch_Base
    {
        private int minLength;
        private int minRep;

        public PerfectSSRSearch_MinimumRepeats(INucleotideSequence sequence, int minLength, int minRep)
            : base(sequence, SSRSearchMode.PerfectRepeats)
        {
            this.minLength = minLength;
            this.minRep = minRep;
        }

        protected override bool IsSSR(int motifLength, int repeats, int length)
        {
            return length >= this.minLength && repeats >= this.minRep;
        }
    }
}
