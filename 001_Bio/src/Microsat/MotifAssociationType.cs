namespace Bio.Repetitive.Microsat
{
    /// <summary>
    /// Way in which SSR-motifs are associated with each other
    /// </summary>
    public enum MotifAssociationType
    {
        /// <summary>
        /// Order of standardization from strictest to loosest.
        /// </summary>
        FullyStandardized,
        ConformationStandardized,
        PartiallyStandardizedBothStrands,
        PartiallyStandardized
    }
}
