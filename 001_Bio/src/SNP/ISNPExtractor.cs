using System.Collections.Generic;
using Bio.Alignment.Pairwise;

namespace Bio.SNP
{
    /// <summary>
    /// Finds the SNPs of one pairwise alignment. A prototype makes one extractor per alignment.
    /// </summary>
    public interface ISNPExtractor
    {
        List<SNP> GetSNPs();

        ISNPExtractor NewSNPExtactor(PairwiseNucleotideSequenceAlignment pw);
    }
}
