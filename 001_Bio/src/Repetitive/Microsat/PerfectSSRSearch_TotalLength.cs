using Bio.Seq;

namespace Bio.Repetitive.Microsat
{
    /// <summary>
    /// Perfect SSRs at least minLength bases long (a partial last unit counts) and of at least
    /// minRep whole units; N ends a repeat (see PerfectSSRSearch_Base).
    /// </summary>
    public class PerfectSSRSearch_TotalLength : PerfectSSRSearch_Base
    {
        private int minLength;
        private int minRep;

        public PerfectSSRSearch_TotalLength(INucleotideSequence sequence, int minLength, int minRep)
            : base(sequence, SSRSearchMode.PerfectLength)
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
