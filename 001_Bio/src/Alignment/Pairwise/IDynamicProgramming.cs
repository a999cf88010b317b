namespace Bio.Alignment.Pairwise
{
    /// <summary>
    /// A dynamic programming alignment of a database and a query sequence; positions are 1-based
    /// and inclusive.
    /// </summary>
    public interface IDynamicProgramming
    {
        /// <summary>
        /// The alignment, or null if no part of the sequences scores above 0.
        /// </summary>
        PairwiseAlignment GetAlignment();
        float Score { get; }
        int Start_Database { get; }
        int Start_Query { get; }
        int End_Database { get; }
        int End_Query { get; }
    }
}
