using Bio.Repetitive.Microsat;
using Bio.Repetitive.Microsat.Statistics;

namespace GalteVio
{
    /// <summary>
    /// Settings object for the SSR Statistic Mode.
    /// </summary>
    public struct SSRStatisticParameters
    {
        /// <summary>
        /// result filter - filters out motifs with a count below this value
        /// </summary>
        public int minimumFrequencyInCount;

        /// <summary>
        /// maximum distance for association between two ssrs
        /// </summary>
        public int maxDistanceForAssociation;

        /// <summary>
        /// wheter you want the motif length statistics in your result file or not
        /// </summary>
        public bool displayMotifLengthStatistics;

        /// <summary>
        /// whether you want the "motif" section in your result file or not
        /// </summary>
        public bool displayMotifStatistics;

        /// <summary>
        /// whether you want the "motif association" section in your result file or not
        /// </summary>
        public bool displayMotifAssociationStatistics;

        /// <summary>
        /// if you want the motif - frequency statistics in your result file or not
        /// </summary>
        public bool motifStat_FS;

        /// <summary>
        /// if you want the motif - presence statistics in your result file or not
        /// </summary>
        public bool motifStat_PS;

        /// <summary>
        /// if you want the motif association - frequency statistics in your result file or not
        /// </summary>
        public bool motifAssoc_FS;

        /// <summary>
        /// if you want the motif association - coordinates statistics in your result file or not
        /// </summary>
        public bool motifAssoc_CS;

        /// <summary>
        /// if you want the motif association - sequence positional statistics by sequence base in your result file or not
        /// </summary>
        public bool motifAssoc_PSB;

        /// <summary>
        /// if you want the motif association - sequence positional statistics by sequence structure (exons, introns etc.) statistics in your result file or not
        /// </summary>
        public bool motifAssoc_PSS;

        /// <summary>
        /// SSR Statistic Mode - how you want the ssrs sorted
        /// </summary>
        public Bio.Repetitive.Microsat.SSR.SSRSort.SSRSortMode ssrSortMode;

        /// <summary>
        /// select which subtype of couples you want to either display or delete
        /// </summary>
        public CoupleSubtype couplesSubtype;

        /// <summary>
        /// which detail level you want the statistics to be in
        /// </summary>
        public SSRStatistics_DetailLevel statisticDetailLevel;

        /// <summary>
        /// couple type
        /// </summary>
        public enum CoupleSubtype
        {
            Homocouples,
            Heterocouples,
            All
        }
    }
}
