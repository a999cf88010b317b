using Bio.Alignment.Pairwise;

namespace Bio.SNP
{
    /// <summary>
    /// Scores the alignment around a SNP; a higher count of low quality tokens means a worse
    /// alignment.
    /// </summary>
    public interface ISNPQualityAlignment
    {
        int GetLowQualityToken(SNP snp, IPairwiseNucleotideSequenceAlignmentContainer ipwa);
    }
}
