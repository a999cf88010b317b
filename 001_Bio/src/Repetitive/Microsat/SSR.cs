using System.Collections.Generic;
using Bio.Seq;

namespace Bio.Repetitive.Microsat
{
    /// <summary>
    /// A microsatellite (simple sequence repeat) of a motif of 1 to 6 bases, placed on its parent
    /// sequence from Start to End (1-based, inclusive).
    /// </summary>
    public class SSR : NucleotideSequence_Base
    {
        private string motif;
        private string motifFullyStandardized;
        private string motifPartiallyStandardized;
        private int score;
        private int mismatches;
        private SSRSearchMode searchMode;

        public SSR(string parentName, string motif, ISequence sequence, int start, int end, int score, int mismatches, SSRSearchMode searchMode)
            : base(sequence, parentName, start, end)
        {
            this.motif = motif;
            this.score = score;
            this.mismatches = mismatches;
            this.searchMode = searchMode;
        }

        /// <summary>
        /// The motif as it was found.
        /// </summary>
        public string Motif_Found
        {
            get { return this.motif; }
        }

        /// <summary>
        /// The same motif whatever its rotation or strand: AC, CA, GT and TG all give AC.
        /// </summary>
        public string Motif_FullyStandardized
        {
            get
            {
                if (this.motifFullyStandardized == null)
                {
                    this.motifFullyStandardized = SSRUtility.FullyStandardizeMotif(this.motif);
                }

                return this.motifFullyStandardized;
            }
        }

        /// <summary>
        /// The same motif whatever its rotation, on the strand it was found: AC and CA give AC, GT
        /// and TG give GT.
        /// </summary>
        public string Motif_PartiallyStandardized
        {
            get
            {
                if (this.motifPartiallyStandardized == null)
                {
                    this.motifPartiallyStandardized = SSRUtility.PartiallyStandardizeMotif(this.motif);
                }

                return this.motifPartiallyStandardized;
            }
        }

        /// <summary>
        /// The reverse complement of the found motif.
        /// </summary>
        public string Motif_RC_Found
        {
            get { return NucleotideSequenceUtility.GetReverseComplement(this.motif); }
        }

        public int MotifLength
        {
            get { return this.motif.Length; }
        }

        public int Score
        {
            get { return this.score; }
        }

        public int Mismatches
        {
            get { return this.mismatches; }
        }

        public SSRSearchMode SearchMode
        {
            get { return this.searchMode; }
        }

        /// <summary>
        /// Column names of ToString, tab-separated.
        /// </summary>
        public static string ToStringHeader()
        {
            return "Seq_Name\tMotif\tMotif_Standardised\tSSR_Start\tSSR_End\tLength\tScore\tMismatches\tSequence";
        }

        /// <summary>
        /// One tab-separated line in the columns of ToStringHeader; SSRCoupleReader reads it back.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}",
                this.ParentName,
                this.motif,
                this.Motif_FullyStandardized,
                this.Start,
                this.End,
                this.Length,
                this.score,
                this.mismatches,
                this.Sequence);
        }

        /// <summary>
        /// Orders SSRs for display.
        /// </summary>
        public class SSRSort : IComparer<SSR>
        {
            private SSRSortMode sortMode;

            public SSRSort(SSRSortMode sortMode)
            {
                this.sortMode = sortMode;
            }

            /// <summary>
            /// FastaSSRStart: parent name, then start. MotifLengthAndATCG: shorter fully
            /// standardized motifs first, then A, T, C, G at the first differing base.
            /// MismatchCount: fewer mismatches first. Score: higher score first.
            /// </summary>
            public int Compare(SSR x, SSR y)
            {
                switch (this.sortMode)
                {
                    case SSRSortMode.FastaSSRStart:
                        int parents = string.CompareOrdinal(x.ParentName, y.ParentName);
                        if (parents != 0)
                        {
                            return parents;
                        }
                        return ((int)x.Start).CompareTo((int)y.Start);

                    case SSRSortMode.MotifLengthAndATCG:
                        string motifX = x.Motif_FullyStandardized;
                        string motifY = y.Motif_FullyStandardized;
                        if (motifX.Length != motifY.Length)
                        {
                            return motifX.Length.CompareTo(motifY.Length);
                        }
                        for (int i = 0; i < motifX.Length; i++)
                        {
                            if (motifX[i] != motifY[i])
                            {
                                return "ATCG".IndexOf(motifX[i]).CompareTo("ATCG".IndexOf(motifY[i]));
                            }
                        }
                        return 0;

                    case SSRSortMode.MismatchCount:
                        return x.Mismatches.CompareTo(y.Mismatches);

                    default:
                        return y.Score.CompareTo(x.Score);
                }
            }

            public enum SSRSortMode
            {
                FastaSSRStart,
                MotifLengthAndATCG,
                MismatchCount,
                Score
            }
        }
    }
}
