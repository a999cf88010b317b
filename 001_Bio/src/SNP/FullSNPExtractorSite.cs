/*
 * Revisits one pairwise alignment and records a SNP at every database position that is already a
 * known SNP site, whatever base the query has there. The public constructor only stores the site
 * dictionary. NewSNPExtactor binds a copy to an alignment, and only that bound instance has the
 * alignment GetSNPs reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bio.Alignment.Pairwise;
using Bio.Seq;

namespace Bio.SNP
{
    public class FullSNPExtractorSite : ISNPExtractor
    {
        Dictionary<string, List<SNPSite>> snpSites;
        PairwiseNucleotideSequenceAlignment pw;

        public FullSNPExtractorSite(Dictionary<string, List<SNPSite>> snpSites)
        {
            this.snpSites = snpSites;
        }
        private FullSNPExtractorSite(PairwiseNucleotideSequenceAlignment pw, Dictionary<string, List<SNPSite>> snpSites)
        {
            this.pw = pw;
            this.snpSites = snpSites;
        }
        public List<SNP> GetSNPs()
        {
            List<SNPSite> sites;
            List<SNP> toRet = new List<SNP>();
            ISequence iSeqD = pw.Alignment.DatabaseSequence;
            ISequence iSeqQ = pw.Alignment.QuerySequence;
            DNASequenceValidator_ATCG seqValidator = new DNASequenceValidator_ATCG();
            // An alignment whose database sequence has no sites yields an empty list.
            if (snpSites.ContainsKey(pw.DatabaseParent))
            {
                sites = snpSites[pw.DatabaseParent];
            }
            else
            {
                return toRet;
            }

            //find all sites without indel
            Dictionary<int, byte> siteLocations = new Dictionary<int, byte>(sites.Count * 2);
            foreach (SNPSite site in sites)
            {
                if (site.SiteIndelShift_Database == 0)
                {
                    if (!siteLocations.ContainsKey(site.SiteBase_Database))
                        siteLocations.Add(site.SiteBase_Database, 48);
                }
            }

            // Both counters start at -1, so the first non-gap base becomes offset 0 from
            // StartDatabase or StartQuery.
            int db = -1, query = -1;
            int queryIndelAmount = 0;

            for (int i = 0; i < iSeqD.Length; i++)
            {
                // Inside a query gap, the query coordinate stays on the last non-gap base and
                // queryIndelAmount counts the gap columns past it; for query AC--T, column 3 gives
                // query 1 and amount 2.
                if (iSeqQ[i] != '-')
                {
                    query++;
                    queryIndelAmount = 0;
                }
                else
                {
                    queryIndelAmount++;
                }

                if (iSeqD[i] != '-')
                {
                    db++;

                    if (siteLocations.ContainsKey(pw.StartDatabase + db))
                    {
                        // Distance to the nearer alignment end in columns: with 100 columns,
                        // column 3 gives 3 and column 97 gives 2.
                        int distanceFromAlignmentEnd = Math.Min(i, iSeqD.Length - 1 - i);
                        // Every site column produces a SNP, even where both bases match; the flag
                        // records whether both characters passed the validator, so a query gap
                        // still appears as an invalid SNP.
                        if (seqValidator.IsValid(iSeqD[i]) && seqValidator.IsValid(iSeqQ[i]))
                        {
                            SNP snp = new SNP(pw.DatabaseParent, pw.QueryParent, iSeqD[i], iSeqQ[i], pw.StartDatabase + db, 0, pw.StartQuery + query, queryIndelAmount,
                                pw.PlusPlusStrand, true, true, distanceFromAlignmentEnd);
                            toRet.Add(snp);
                        }
                        else
                        {
                            SNP snp = new SNP(pw.DatabaseParent, pw.QueryParent, iSeqD[i], iSeqQ[i], pw.StartDatabase + db, 0, pw.StartQuery + query, queryIndelAmount,
                                pw.PlusPlusStrand, true, false, distanceFromAlignmentEnd);
                            toRet.Add(snp);
                        }
                    }
                }
            }
            return toRet;
        }

        public ISNPExtractor NewSNPExtactor(PairwiseNucleotideSequenceAlignment pw)
        {
            return new FullSNPExtractorSite(pw, snpSites);
        }
    }
}
