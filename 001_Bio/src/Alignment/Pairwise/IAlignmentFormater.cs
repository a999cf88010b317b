using Bio.Seq;

namespace Bio.Alignment.Pairwise
{
    /// <summary>
    /// Renders a PairwiseAlignment: single columns, the similarity line and the printed text.
    /// </summary>
    public interface IAlignmentFormater
    {
        /// <summary>
        /// The column at index as {database char, similarity char, query char}.
        /// </summary>
        char[] IndexAccess(int index);
        string PrintAlignment();
        ISequence SimilaritySequence { get; }
    }
}
