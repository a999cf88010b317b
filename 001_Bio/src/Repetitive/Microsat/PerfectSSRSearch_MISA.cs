using System;
using Bio.Seq;

namespace Bio.Repetitive.Microsat
{
    /// <summary>
    /// Perfect SSRs with one minimum number of whole units per motif length, given as
    /// "mono-di-tri-tetra-penta-hexa" ("14-7-5-4-4-4"); motif lengths the definition leaves out
    /// are not searched. A partial last unit belongs to the SSR but is no repeat; N ends a repeat
    /// (see PerfectSSRSearch_Base).
    /// </summary>
    public class PerfectSSRSearch_MISA : PerfectSSRSearch_Base
    {
        private int[] minRepeats;

        public PerfectSSRSearch_MISA(INucleotideSequence sequence, string misaDefinition)
            : base(sequence, SSRSearchMode.PerfectMISA)
        {
            this.minRepeats = Array.ConvertAll(misaDefinition.Split('-'), Convert.ToInt32);
        }

        protected override bool IsSSR(int motifLength, int repeats, int length)
        {
            return motifLength <= this.minRepeats.Length && repeats >= this.minRepeats[motifLength - 1];
        }
    }
}
