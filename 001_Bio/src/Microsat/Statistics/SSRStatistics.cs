
namespace Bio.Repetitive.Microsat.Statistics
{
    #region enumerations

    /// <summary>
    /// Degree of SSR-Standardization, applied to statistical analysis
    /// </summary>
    public enum SSRStandardization_Degree
    {
        /// <summary>
        /// Fully standardized motifs are counted as one group.
        /// </summary>
        Fully, //SSRS are statistically analyzed once Fully Standardized
        Partially //SSRS are analyzed according to Conformation Standardization, Partially Standardized...
    }

    /// <summary>
    /// Degree of SSR-Analysis...
    /// </summary>
    public enum SSRStatistics_DetailLevel
    {
        Basic, //SSR-Statistics won't look deeper into vicinity attribute of the SSRs...
        /// <summary>
        /// Detailed mode also counts motif subsequences separately.
        /// </summary>
        Detailed //... in detailed statistical analysis, subsequences of the SSR motifs will be taken into account, so they are counted seperatly
    }
    #endregion
}
