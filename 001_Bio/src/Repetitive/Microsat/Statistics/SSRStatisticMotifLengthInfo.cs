/*
 * Summarises all SSRs of one motif length; SSR_StatisticsProvider builds one instance per length.
 * The counts and averages come from the base classes. This class names the group (length 1 gives
 * mononucleotide, 3 gives trinucleotide) and formats report rows with matching headers. The nested
 * comparer sorts groups by motif length, shortest first.
 */
using System;
using System.Collections.Generic;
using Bio.Seq;

namespace Bio.Repetitive.Microsat.Statistics
{
    public class SSRStatisticMotifLengthInfo : SSRStatistic_Base
    {
        #region members
        private string motifLengthName; 
        #endregion members

        /// <summary>
        /// The nucleotide totals go to the base constructor, which wraps them in a NucSeqInfo when
        /// they are present.
        /// </summary>
        public SSRStatisticMotifLengthInfo(List<SSR> ssrs, Nullable<OverallInfo> nucleotideInfo)
            : base(ssrs, nucleotideInfo)
        {
        }

        #region properties
        public override string Motif
        {
            get
            {
                // MotifLength is read from the first SSR, so the whole group is named after it;
                // once set, the name is cached.
                if (this.motifLengthName == null)
                {
                    switch(this.MotifLength)
                    {
                        case 1: this.motifLengthName = "mono";
                            break;
                        case 2: this.motifLengthName = "di";
                            break;
                        case 3: this.motifLengthName = "tri";
                            break;
                        case 4: this.motifLengthName = "tetra";
                            break;
                        case 5: this.motifLengthName = "penta";
                            break;
                        case 6: this.motifLengthName = "hexa";
                            break;
                    }
                }
                // Lengths outside 1 to 6, including the 0 of an empty group, leave the name null,
                // and concatenation treats null as empty, so the result is just "nucleotide".
                return this.motifLengthName + "nucleotide";
            }
        }
        #endregion properties

        #region methods

        public string ToString(SSRStatistics_DetailLevel detailLevel)
        {
            switch (detailLevel)
            {
                case SSRStatistics_DetailLevel.Basic:
                    // Five columns matching the Basic header; width 9 is a minimum, so longer
                    // names such as pentanucleotide just widen the field.
                    return String.Format("{0,-9}\t{1,6}\t{2,-5:f}\t{3,-5:f}\t{4,-6:f}",
                        this.Motif, this.Count, this.AverageLength, this.AverageMismatches,
                      
                        this.DensityAllNucleotides);
                case SSRStatistics_DetailLevel.Detailed:
                default:
                    // Eight columns in the order of the Detailed header below.
                    return String.Format("{0,-9}\t{1,6}\t{2,-5:f}\t{3,-5:f}\t{4,-6:f}\t{5,-4:f}\t{6,-4:f}\t{7,6:f}",
                        this.Motif, this.Count, this.AverageLength, this.AverageMismatches, 
                        this.DensityAllNucleotides, this.AverageGC_Content, this.StdDev_Length_RandomVariable,
                        this.FilesPerCount);
            }
        }

        /// <summary>
        /// Returns the headerline for the associated ToString method
        /// </summary>
        /// <param name="detailLevel"></param>
        /// <returns>a tab separated headerline</returns>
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
        // This class sorts the microsatellite motif length to an ascending order
        // </sumary>
        public class SSRStatisticMotifLengthInfoSort : System.Collections.Generic.IComparer<SSRStatisticMotifLengthInfo>
        {
            int IComparer<SSRStatisticMotifLengthInfo> .Compare(SSRStatisticMotifLengthInfo mX, SSRStatisticMotifLengthInfo mY)
            {
                // Sorts by motif length, shortest first; the provider creates one group per
                // distinct length, so its lists have no ties.
                if (mX.MotifLength < mY.MotifLength) return -1;
                else
                    if (mX.MotifLength > mY.MotifLength) return 1;
                    else
                        return 0;
            }

        }
        #endregion SpecificMethods
    }
}
