namespace GalteVio
{
    /// <summary>
    /// Settings object for the SSR Subset.
    /// </summary>
    public struct SSRSubsetBoundary
    {
        /// <summary>
        /// Maximum total score. Only SSRs that have a total score below this value are considered.
        /// </summary>
        public int upperBoundary;

        /// <summary>
        /// Minimum total score. Only SSRs that have a total score above this value are considered.
        /// </summary>
        public int lowerBoundary;

        /// <summary>
        /// Minimum total score that has to be reached to consider a SSR as such.
        /// </summary>
        public int minimumScore;
    }
}
