namespace GalteVio
{
    /// <summary>
    /// Settings object for the SSR SearchMode.
    /// </summary>
    public struct SSRSearchSettings
    {
        /// <summary>
        /// The search mode (currently 5 different search modes).
        /// </summary>
        public Bio.Repetitive.Microsat.SSRSearchMode searchMode;

        /// <summary>
        /// MISA repeats (defines considered repeats).
        /// </summary>
        public string misaDefinition;

        /// <summary>
        /// Minimum repeats of a motif (applies for all motifs).
        /// </summary>
        public int minRep;

        /// <summary>
        /// Minimum length of the repeat (applies for all motifs).
        /// </summary>
        public int minLength;

        /// <summary>
        /// Mismatch penalty, points being deducted from total score of repeat.
        /// </summary>
        public int mismatchPenalty;

        /// <summary>
        /// Maximum mismatches at once
        /// </summary>
        public int mmao;

        /// <summary>
        /// minimum length of the SSR_SEED
        /// </summary>
        public int seedMinLength;

        /// <summary>
        /// minimum repeats of the SSR_SEED
        /// </summary>
        public int seedMinRep;

        /// <summary>
        ///  Minimum total score that has to be reached to consider a SSR as such.
        /// </summary>
        public int requiredScore;
    }
}
