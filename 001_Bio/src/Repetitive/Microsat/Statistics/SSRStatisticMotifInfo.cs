/*
 * Summarises the SSRs that share one standardized motif; SSR_StatisticsProvider builds one
 * instance per motif group. Most figures come from the SSRStatistic_Base and
 * NucleotideSequenceStatistic chain. This class supplies the Motif key, read lazily from the first
 * SSR at the chosen standardization degree, and tab-separated report rows with matching headers.
 * The nested comparer orders instances either by count or by motif length and letters, as the
 * sort-mode enum selects.
 */
using System;
using System.Collections.Generic;
using Bio.Seq.Statistics;
using Bio.Seq;

namespace Bio.Repetitive.Microsat.Statistics
{
    public class SSRStatisticMotifInfo : SSRStatistic_Base
    {
        #region members

        private SSRStandardization_Degree standardization;
        private string standardizedMotif = null;
        #endregion members

        /// <summary>
        /// When totals are given, they are wrapped in a NucSeqInfo with an empty name, the
        /// nucleotide count as Length and the file count as SequenceCount; with null, no NucSeqInfo
        /// is assigned here.
        /// </summary>
        public SSRStatisticMotifInfo(List<SSR> ssrs, SSRStandardization_Degree standardization, Nullable<OverallInfo> nucleotideInfo)
            : this(ssrs, standardization)
        {
            if (nucleotideInfo.HasValue)
            {
                NucSeqInfo seqInfo = new NucSeqInfo("");
                seqInfo.Length = nucleotideInfo.Value.nucleotideCount;
                seqInfo.SequenceCount = nucleotideInfo.Value.fileCount;
                base.NucSeqInfo = seqInfo;
            }
        }



        public SSRStatisticMotifInfo(List<SSR> ssrs, SSRStandardization_Degree standardization)
            : base(ssrs)
        {
            this.standardization = standardization;
        }


        #region properties
        public override string Motif
        {
            get
            {
                // The key is computed once, and the first SSR stands for the whole group.
                if (this.standardizedMotif == null)
                {
                    if (this.NucleotideSequences.Count == 0)
                    {
                        throw new Exception("Determination of standardized motif not possible, SSR statitistic motif info does not contain an element which could be standardized");
                    }

                    // Same rule as the provider's grouping key: Fully uses the fully standardized
                    // motif and every other degree the partially standardized one, so Motif equals
                    // the key the group was built under.
                    if (this.standardization == SSRStandardization_Degree.Fully)
                    {
                        this.standardizedMotif = this.NucleotideSequences[0].Motif_FullyStandardized;
                    }
                    else
                    {
                        this.standardizedMotif = this.NucleotideSequences[0].Motif_PartiallyStandardized;

                    }
                }
                return this.standardizedMotif;
            }
        }
        #endregion properties




        #region methods

        public string ToString(SSRStatistics_DetailLevel detailLevel)
        {
            switch (detailLevel)
            {
                case SSRStatistics_DetailLevel.Basic:
                    // Five columns in Basic header order; :f prints fixed-point and the negative
                    // widths left-align.
                    return String.Format("{0,-7}\t{1,5}\t{2,-5:f}\t{3,-5:f}\t{4,-6:f}",
                        this.Motif, this.Count, this.AverageLength, this.AverageMismatches, 
                       
                        this.DensityAllNucleotides);
                case SSRStatistics_DetailLevel.Detailed:
                default:
                    // The argument order must match the Detailed header returned by
                    // ToStringHeader.
                    return String.Format("{0,-7}\t{1,5}\t{2,-5:f}\t{3,-5:f}\t{4,-6:f}\t{5,-4:f}\t{6,-4:f}\t{7,6:f}",
                        this.Motif, this.Count, this.AverageLength, this.AverageMismatches, 
                        this.DensityAllNucleotides, this.AverageGC_Content, this.StdDev_Length_RandomVariable, this.FilesPerCount);
            }
        }


        /// <summary>
        /// Writes th headerline used from ToString-method
        /// </summary>
        /// <param name="detailLevel"></param>
        /// <returns>a tab seperated string line to be used as headerline for associated toString-method</returns>
        public static string ToStringHeader(SSRStatistics_DetailLevel detailLevel)
        {
            switch (detailLevel)
            {
                case SSRStatistics_DetailLevel.Basic:
                    return "Motif\tCounts\tAverage_Length\tAverage_Mismatches\tCounts/Mbp";

                case SSRStatistics_DetailLevel.Detailed:
                default:
                    return "Motif\tCounts\tAverage_Length\tAverage_Mismatches\tCounts/Mbp\tGC-Content\tStdDeviation_AverageLength\tFiles/SSR";
            }
        }
        #endregion methods

        #region specific methods

        // <sumary>
        // This class sorts the microsatellite motif infos either by count, descending, or regarding to the motif string, 
        // first by length, then A, T, C, G
        // </sumary>
        public class SSRStatisticMotifInfoSort : System.Collections.Generic.IComparer<SSRStatisticMotifInfo>
        {
            #region members
            private SSRStatisticMotifInfoSortMode sortMode;
            #endregion members

            public SSRStatisticMotifInfoSort(SSRStatisticMotifInfoSortMode sortingMode)
            {
                this.sortMode = sortingMode;
            }

            int IComparer<SSRStatisticMotifInfo>.Compare(SSRStatisticMotifInfo mX, SSRStatisticMotifInfo mY)
            {
                // TotalCount puts larger counts first; any other mode compares the motif strings.
                if (this.sortMode == SSRStatisticMotifInfoSortMode.TotalCount)
                {
                    if (mX.Count < mY.Count) return 1;
                    else
                        if (mX.Count > mY.Count) return -1;
                        else
                            return 0;
                }
                else
                {
                    String motif1 = mX.Motif;
                    String motif2 = mY.Motif;
                    // Shorter motifs come first, so every dinucleotide motif precedes every
                    // trinucleotide motif.
                    if (motif1.Length < motif2.Length) return -1;
                    else
                        if (motif1.Length > motif2.Length) return 1;
                        else
                            if (motif1.Length != motif2.Length) throw new Exception("Motif length not equal during comparing of motifs");
                            else
                            {
                                for (int i = 0; i < motif1.Length; i++)
                                {
                                    // At the first differing position the order is A, then T, then
                                    // C: comparing AT with AC gives -1 at position 1, so AT comes
                                    // first, and GA against AA gives 1 because the second motif
                                    // holds the A.
                                    if (motif1[i] != motif2[i])
                                    {
                                        if (motif1[i] == 'A') return -1;
                                        if (motif2[i] == 'A') return 1;
                                        if (motif1[i] == 'T') return -1;
                                        if (motif2[i] == 'T') return 1;
                                        if (motif1[i] == 'C') return -1;
                                        if (motif2[i] == 'C') return 1;
                                    }
                                }
                                return 0;
                            }
                }

            }
        }

        /// <summary>
        /// Selects which comparison SSRStatisticMotifInfoSort applies.
        /// </summary>
        public enum SSRStatisticMotifInfoSortMode : int
        {
            TotalCount = 0,
            MotifLengthATCG = 1
        }
        #endregion SpecificMethods
    }
}
