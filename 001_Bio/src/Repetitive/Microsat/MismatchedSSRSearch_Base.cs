using System.Collections.Generic;
using Bio.Seq;

namespace Bio.Repetitive.Microsat
{
    /// <summary>
    /// Finds imperfect SSRs (substituted bases) in one sequence, left to right; Start and End are
    /// 1-based and inclusive. A seed is a perfect repeat, found as PerfectSSRSearch_Base finds one,
    /// of at least seedMinLength bases and seedMinRep whole units; it is extended to both sides along
    /// its motif. A base that fits the motif scores 1; a mismatched base, N and every character other
    /// than A, C, G and T included, scores 0 and costs the mismatch penalty, so a perfect SSR scores
    /// its length and each mismatch lowers the score by penalty + 1. An extension crosses at most
    /// mmao mismatched bases in a row and ends where its score is highest, so an SSR neither begins
    /// nor ends on a mismatch, and a partial unit at either end belongs to it as far as its bases
    /// fit. An SSR is kept when its score reaches requiredScore; its motif is the seed's in the
    /// phase of its first base. The search goes on after its end, and no SSR reaches back into the
    /// one before it.
    /// </summary>
    public abstract class MismatchedSSRSearch_Base : PerfectSSRSearch_Base
    {
        private int requiredScore;
        private int seedMinLength;
        private int seedMinRep;
        private int mmao;

        protected MismatchedSSRSearch_Base(INucleotideSequence sequence, int requiredScore, int seedMinLength, int seedMinRep, int mmao, SSRSearchMode searchMode)
            : base(sequence, searchMode)
        {
            this.requiredScore = requiredScore;
            this.seedMinLength = seedMinLength;
            this.seedMinRep = seedMinRep;
            this.mmao = mmao;
        }

        /// <summary>
        /// The points one mismatched base costs in an SSR of this motif length.
        /// </summary>
        protected abstract int MismatchPenalty(int motifLength);

        /// <summary>
        /// The seed rule.
        /// </summary>
        protected override bool IsSSR(int motifLength, int repeats, int length)
        {
            return length >= this.seedMinLength && repeats >= this.seedMinRep;
        }

        public override List<SSR> GetSSR()
        {
            List<SSR> ssrs = new List<SSR>();
            int leftBound = 0;
            int position = 0;

            while (position < this.bases.Length)
            {
                int motifLength;
                int seedLength = this.LongestRepeat(position, out motifLength);

                if (seedLength == 0)
                {
                    position++;
                    continue;
                }

                int penalty = this.MismatchPenalty(motifLength);
                int start = this.Extend(position, motifLength, penalty, position, -1, leftBound);
                int end = this.Extend(position, motifLength, penalty, position + seedLength - 1, 1, this.bases.Length - 1);

                int mismatches = 0;
                for (int i = start; i <= end; i++)
                    if (!this.Fits(position, motifLength, i))
                        mismatches++;

                int length = end - start + 1;
                int score = length - mismatches * (penalty + 1);

                if (score >= this.requiredScore)
                {
                    int phase = this.Phase(position, motifLength, start);
                    string motif = this.bases.Substring(position + phase, motifLength - phase) + this.bases.Substring(position, phase);

                    ssrs.Add(this.NewSSR(motif, start, length, score, mismatches));
                    leftBound = end + 1;
                    position = end + 1;
                }
                else
                {
                    position += seedLength;
                }
            }

            return ssrs;
        }

        /// <summary>
        /// From the seed end 'from', steps (+1 or -1) towards bound and returns the base where the
        /// score gained (1 per fitting base, minus the penalty per mismatched base) is highest,
        /// nearest to the seed on a tie; 'from' itself when no step gains. Stops after more than
        /// mmao mismatched bases in a row.
        /// </summary>
        private int Extend(int seedStart, int motifLength, int penalty, int from, int step, int bound)
        {
            int best = from;
            int gain = 0;
            int bestGain = 0;
            int inARow = 0;

            for (int i = from + step; step > 0 ? i <= bound : i >= bound; i += step)
            {
                if (this.Fits(seedStart, motifLength, i))
                {
                    inARow = 0;
                    gain++;
                    if (gain > bestGain)
                    {
                        bestGain = gain;
                        best = i;
                    }
                }
                else
                {
                    inARow++;
                    if (inARow > this.mmao)
                        break;
                    gain -= penalty;
                }
            }

            return best;
        }

        /// <summary>
        /// True when the base at position is the one the seed's motif, repeated both ways, puts there.
        /// </summary>
        private bool Fits(int seedStart, int motifLength, int position)
        {
            return this.IsBase(position) && this.bases[position] == this.bases[seedStart + this.Phase(seedStart, motifLength, position)];
        }

        /// <summary>
        /// The index in the seed's first unit of the motif base at position.
        /// </summary>
        private int Phase(int seedStart, int motifLength, int position)
        {
            return ((position - seedStart) % motifLength + motifLength) % motifLength;
        }
    }
}
