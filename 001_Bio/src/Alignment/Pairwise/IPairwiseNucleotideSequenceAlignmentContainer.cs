using System.Collections.Generic;
using Bio.Seq;

namespace Bio.Alignment.Pairwise
{
    /// <summary>
    /// A hit of a nucleotide query (tag) on a database sequence (gene) as the SNP and tag analyses
    /// read it: one alignment or several parts; Length is the number of alignment columns.
    /// </summary>
    public interface IPairwiseNucleotideSequenceAlignmentContainer : IPairwiseAlignmentContainer, ILength
    {
        /// <summary>
        /// Name of the query sequence (its whole FASTA header line).
        /// </summary>
        string QueryParent { get; }

        /// <summary>
        /// The prototype that GetSNPs uses for every alignment of the container.
        /// </summary>
        Bio.SNP.ISNPExtractor SNPExtractor { set; }

        List<Bio.SNP.SNP> GetSNPs();

        /// <summary>
        /// The alignment whose database range holds the position, or null.
        /// </summary>
        PairwiseNucleotideSequenceAlignment GetAlignmentCoveringDatabasePosition(int databasePosition);

        int? LengthQueryParent { get; }

        /// <summary>
        /// Bases of the query that take part in the alignment.
        /// </summary>
        int LengthAlignedQuery { get; }

        /// <summary>
        /// Columns with a base in both rows.
        /// </summary>
        int LengthAlignmentWithoutGaps { get; }

        /// <summary>
        /// Percent of identical columns among the columns with a base in both rows.
        /// </summary>
        float SimilarityWithoutGaps { get; }

        /// <summary>
        /// How many hits the query has in the whole data set.
        /// </summary>
        int Count_TotalQueryHits { get; set; }

        /// <summary>
        /// Gaps of at least minimumGapLength columns in either row.
        /// </summary>
        int Count_LongGaps(int minimumGapLength);

        int Count_LongGaps_Database(int minimumGapLength);

        int Count_LongGaps_Query(int minimumGapLength);
    }
}
