namespace Bio.Seq
{
    public struct OverallInfo
    {
        /// <summary>
        /// Returns the number of files in the directory.
        /// </summary>
        public int fileCount;

        /// <summary>
        /// Returns the number of nucleotides.
        /// </summary>
        public long nucleotideCount;

        /// <summary>
        /// The field is a long, but this constructor accepts only int values. Larger counts have to
        /// be assigned to the field directly.
        /// </summary>
        public OverallInfo(int fileCount, int nucleotideCount)
        {
            this.fileCount = fileCount;
            this.nucleotideCount = nucleotideCount;
        }
    }
}
