using System;
using System.Collections.Generic;
using System.IO;

namespace Bio.IO.SNP
{
    /// <summary>
    /// Writes SNPs as the tab-delimited SNP file that SNPReader reads. The ";Mode" header is
    /// written once, before the first SNP, so WriteSNPs may be called once per chunk. The caller
    /// closes the StreamWriter.
    /// </summary>
    public class SNPWriter
    {
        private StreamWriter sw;
        private bool headerWritten = false;

        public SNPWriter(StreamWriter sw)
        {
            this.sw = sw;
        }

        /// <summary>
        /// The mode (fullSNP or halfSNP) is taken from the first SNP written. Empty quality fields
        /// stand for values not assigned.
        /// </summary>
        public void WriteSNPs(List<Bio.SNP.SNP> snps)
        {
            foreach (Bio.SNP.SNP snp in snps)
            {
                if (!this.headerWritten)
                {
                    this.sw.WriteLine(snp.IsFullSNP ? ";Mode fullSNP" : ";Mode halfSNP");
                    this.headerWritten = true;
                }
                this.sw.WriteLine(String.Join("\t", new string[] {
                    snp.DatabaseParent,
                    snp.QueryParent,
                    snp.PlusPlusStrand ? "+/+" : "+/-",
                    snp.DatabaseChar.ToString(),
                    snp.QueryChar.ToString(),
                    snp.SiteID_Database,
                    snp.SiteID_Query,
                    snp.Valid.ToString(),
                    snp.DistanceFromAlignmentEnd.ToString(),
                    snp.AlignmentQualityTokens.ToString(),
                    snp.SequenceQualityAtSite.ToString(),
                    snp.SequenceQualityInNeighborhood.ToString(),
                    snp.AlleleID }));
            }
        }
    }
}
