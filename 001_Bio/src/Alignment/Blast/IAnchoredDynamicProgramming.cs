using Bio.Seq;
using Bio.Alignment.Pairwise;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// A dynamic programming alignment around an anchor (a seed hit); an instance serves as the
    /// template that builds the alignment for each seed.
    /// </summary>
    public interface IAnchoredDynamicProgramming : IDynamicProgramming
    {
        /// <summary>
        /// Aligns the query to the database around the 1-based anchor positions.
        /// </summary>
        IAnchoredDynamicProgramming NewDynamicProgramming(ISequence database, ISequence query, SubstitutionMatrix substitutionMatrix, int anchorPositionDatabase, int anchorPositionQuery);
        /// <summary>
        /// As above; plusplusOrientation tells whether the query is given as read (true) or
        /// reverse complemented (false).
        /// </summary>
        IAnchoredDynamicProgramming NewDynamicProgramming(ISequence database, ISequence query, SubstitutionMatrix substitutionMatrix, int anchorPositionDatabase, int anchorPositionQuery, bool plusplusOrientation);
    }
}
