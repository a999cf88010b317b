using System.Collections.Generic;
using Bio.Seq;

namespace Bio.Repetitive.Microsat
{
    /// <summary>
    /// Finds perfect repeats of motifs of 1 to 6 bases in one sequence, left to right; Start and End
    /// are 1-based and inclusive. A repeat runs from its first unit to the last base that continues
    /// the pattern, so a partial last unit belongs to it (ATATATA is (AT)3 plus A, length 7), while
    /// its repeat count is the number of whole units. Case does not matter; N and every character
    /// other than A, C, G and T ends a repeat and never belongs to a motif. A motif is taken in its
    /// shortest form (ATATAT is (AT)3); where repeats of several motifs start at one position, the
    /// longest is taken, the shorter motif on a tie. The search goes on after the end of a repeat,
    /// so each stretch is reported once.
    /// </summary>
    public abstract class PerfectSSRSearch_Base : ISSRSearcher
    {
        private const int MaxMotifLength = 6;

        private INucleotideSequence sequence;
        private SSRSearchMode searchMode;

        /// <summary>
        /// The sequence in upper case.
        /// </summary>
        protected string bases;

        protected PerfectSSRSearch_Base(INucleotideSequence sequence, SSRSearchMode searchMode)
        {
            this.sequence = sequence;
            this.searchMode = searchMode;
            this.bases = sequence.Sequence.ToString().ToUpperInvariant();
        }

        /// <summary>
        /// Whether a repeat of this many whole units, this many bases long in all, is reported.
        /// </summary>
        protected abstract bool IsSSR(int motifLength, int repeats, int length);

        /// <summary>
        /// Each perfect repeat scores its length and has no mismatches.
        /// </summary>
        public virtual List<SSR> GetSSR()
        {
            List<SSR> ssrs = new List<SSR>();
            int position = 0;

            while (position < this.bases.Length)
            {
                int motifLength;
                int length = this.LongestRepeat(position, out motifLength);

                if (length == 0)
                {
                    position++;
                    continue;
                }

                ssrs.Add(this.NewSSR(this.bases.Substring(position, motifLength), position, length, length, 0));
                position += length;
            }

            return ssrs;
        }

        /// <summary>
        /// The length of the longest perfect repeat starting at position (0-based) that IsSSR
        /// admits, and its motif length; 0 when there is none.
        /// </summary>
        protected int LongestRepeat(int position, out int motifLength)
        {
            int longest = 0;
            motifLength = 0;

            for (int unit = 1; unit <= MaxMotifLength && position + unit <= this.bases.Length; unit++)
            {
                if (!this.IsShortestMotif(position, unit))
                    continue;

                int end = position + unit;
                while (end < this.bases.Length && this.IsBase(end) && this.bases[end] == this.bases[end - unit])
                    end++;

                int length = end - position;
                if (length > longest && this.IsSSR(unit, length / unit, length))
                {
                    longest = length;
                    motifLength = unit;
                }
            }

            return longest;
        }

        /// <summary>
        /// True for A, C, G and T.
        /// </summary>
        protected bool IsBase(int position)
        {
            switch (this.bases[position])
            {
                case 'A':
                case 'C':
                case 'G':
                case 'T':
                    return true;
                default:
                    return false;
            }
        }

        /// <param name="position">0-based first base of the SSR.</param>
        protected SSR NewSSR(string motif, int position, int length, int score, int mismatches)
        {
            return new SSR(this.sequence.Name, motif, this.sequence.Sequence.SubSequence(position, length),
                position + 1, position + length, score, mismatches, this.searchMode);
        }

        /// <summary>
        /// True when the unit bases at position are all A, C, G or T and are not a shorter unit
        /// repeated (AT is, ATAT and AA are not).
        /// </summary>
        private bool IsShortestMotif(int position, int unit)
        {
            for (int i = position; i < position + unit; i++)
                if (!this.IsBase(i))
                    return false;

            for (int shorter = 1; shorter < unit; shorter++)
            {
                if (unit % shorter != 0)
                    continue;

                bool repeated = true;
                for (int i = position + shorter; i < position + unit && repeated; i++)
                    repeated = this.bases[i] == this.bases[i - shorter];

                if (repeated)
                    return false;
            }

            return true;
        }
    }
}
