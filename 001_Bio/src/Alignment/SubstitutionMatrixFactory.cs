namespace Bio.Alignment
{
    /// <summary>
    /// Builds the substitution matrices used by the aligners.
    /// </summary>
    public static class SubstitutionMatrixFactory
    {
        /// <summary>
        /// Characters a nucleotide sequence may hold (DNASequenceValidator_UppercaseATCGNYRWSKMBDHV).
        /// </summary>
        private const string nucleotides = "ATCGNYRWSKMBDHV";

        /// <summary>
        /// Equal nucleotides score hitScore, different ones -mismatchPenalty; the gap penalties
        /// are kept positive.
        /// </summary>
        public static SubstitutionMatrix GetNucleotideSequenceSubstitutionMatrix(float hitScore, float mismatchPenalty, float gapExistPenalty, float gapExtendPenalty)
        {
            float[,] similarity = new float[128, 128];
            foreach (char database in nucleotides)
            {
                foreach (char query in nucleotides)
                {
                    similarity[database, query] = database == query ? hitScore : -mismatchPenalty;
                }
            }
            return new SubstitutionMatrix(similarity, gapExistPenalty, gapExtendPenalty);
        }
    }
}
