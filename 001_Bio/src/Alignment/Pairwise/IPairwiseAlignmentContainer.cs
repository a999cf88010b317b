namespace Bio.Alignment.Pairwise
{
    /// <summary>
    /// One hit of a query on a database sequence: a single alignment or several joined ones.
    /// </summary>
    public interface IPairwiseAlignmentContainer
    {
        /// <summary>
        /// Name of the database sequence (its whole FASTA header line).
        /// </summary>
        string DatabaseParent { get; }
        /// <summary>
        /// True if the query aligned as given, false if its reverse complement aligned.
        /// </summary>
        bool PlusPlusStrand { get; }
        float? Score { get; }
        int StartDatabase { get; }
        int StartQuery { get; }
    }
}
