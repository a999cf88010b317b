using Bio.Seq;

namespace Bio.SNP
{
    /// <summary>
    /// Reads the base quality of a SNP's query read at the site and in its neighbourhood.
    /// </summary>
    public interface ISNPSequenceQualityAssessment
    {
        int GetQualityAtSite(SNP snp, QualitySequence qs);

        int GetQualityAtNeighborhood(SNP snp, QualitySequence qs);
    }
}
