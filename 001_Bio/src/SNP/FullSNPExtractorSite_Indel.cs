/*
 * Turns one pairwise alignment into SNP records at a fixed list of database sites, including sites
 * that fall in insertion columns between database bases. An instance from the public constructor
 * holds only the site table, keyed by database parent name. NewSNPExtactor makes a new instance
 * that shares that table and is bound to one alignment, and GetSNPs must run on such an instance
 * because it reads the alignment field. GetSNPs indexes the wanted sites by base and shift, then
 * walks the alignment columns once while counting database bases and gap runs. It emits a record
 * for each wanted site it meets, and a gap-to-gap record for each wanted shift the alignment never
 * reaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bio.Alignment.Pairwise;
using Bio.Seq;

namespace Bio.SNP
{
    public class FullSNPExtractorSite_Indel : ISNPExtractor
    {
        /// <summary>
        /// Wanted sites per database sequence name; every extractor made through NewSNPExtactor
        /// shares this same table by reference.
        /// </summary>
        private Dictionary<string, List<SNPSite>> snpSites;

        private PairwiseNucleotideSequenceAlignment pw;

        public FullSNPExtractorSite_Indel(Dictionary<string, List<SNPSite>> snpSites)
        {
            this.snpSites = snpSites;
        }

        private FullSNPExtractorSite_Indel(PairwiseNucleotideSequenceAlignment pw, Dictionary<string, List<SNPSite>> snpSites)
        {
            this.pw = pw;
            this.snpSites = snpSites;
        }

        public List<SNP> GetSNPs()
        {
            List<SNPSite> sites;

            List<SNP> snps = new List<SNP>();
            DNASequenceValidator_ATCGIndel val = new DNASequenceValidator_ATCGIndel();

            if (snpSites.ContainsKey(pw.DatabaseParent))
            {
                sites = snpSites[pw.DatabaseParent];
            }
            else
            {
                return snps;
            }
            // Maps a database base position to its wanted insertion shifts, each flagged false
            // until a column for it is seen; shift 0 is the base itself. A duplicate base/shift
            // pair in the list makes Add throw.
            Dictionary<int, Dictionary<int, bool>> indelSites = new Dictionary<int,Dictionary<int,bool>>(sites.Count * 2);
            foreach(SNPSite site in sites) {
                if (indelSites.ContainsKey(site.SiteBase_Database)) {
                    indelSites[site.SiteBase_Database].Add(site.SiteIndelShift_Database, false);
                }
                else
                {
                    Dictionary<int, bool> dict = new Dictionary<int,bool>();
                    dict.Add(site.SiteIndelShift_Database, false);
                    indelSites.Add(site.SiteBase_Database, dict);
                }
            }
            ISequence dSequence = pw.Alignment.DatabaseSequence;
            ISequence qSequence = pw.Alignment.QuerySequence;
            // Offsets from the alignment start positions; they stay at -1 until the first non-gap
            // character, so the first base maps to StartDatabase + 0.
            int db = -1;
            int q = -1;

            // counterBasesDatabaseSinceQuery is the number of database gap columns since the last
            // database base, which is the shift of the current column.
            int counterBasesQuerySinceDatabase = 0;
            int counterBasesDatabaseSinceQuery = 0;
            // Shifts wanted for the most recent database base; this is empty before the first
            // base, so leading database gaps match nothing.
            Dictionary<int, bool> dSites = new Dictionary<int, bool>();
            int i;
            for (i = 0; i < dSequence.Length; i++)
            {
                if (dSequence[i] != '-')
                {
                    // A new database base closes the previous base's insertion run, so any shift
                    // still unflagged did not occur and is reported with '-' on both sides.
                    // Example: database "AC--G" with shift 3 wanted after C has only shifts 1 and
                    // 2, so at G a record is made with query shift 3 - 2 = 1.
                    foreach(KeyValuePair<int, bool> shift in dSites){
                        if(!shift.Value) {
                            // Distance of the column from the nearer alignment end, e.g. column 2
                            // of 7 gives min(2, 4) = 2.
                            int anchor = Math.Min(i, dSequence.Length - 1 - i);
                            int queryShift = shift.Key - counterBasesDatabaseSinceQuery;
                            SNP insertion = new SNP(pw.DatabaseParent, pw.QueryParent, '-', '-',
                                    pw.StartDatabase + db, shift.Key, pw.StartQuery + q, queryShift, pw.PlusPlusStrand, true, true, anchor);
                            snps.Add(insertion);
                        }
                    }
                    db++;
                    counterBasesDatabaseSinceQuery = 0;
                    if(i < dSequence.Length && indelSites.ContainsKey(pw.StartDatabase + db))
                    {
                        dSites = indelSites[pw.StartDatabase + db];
                    }
                    else
                    {
                        dSites = new Dictionary<int,bool>();
                    }
                }
                else
                {
                    counterBasesDatabaseSinceQuery++;
                }

                if (qSequence[i] != '-')
                {
                    q++;
                    counterBasesQuerySinceDatabase = 0;
                }
                else
                {
                    counterBasesQuerySinceDatabase++;
                }

                // A base column has shift 0 and the k-th gap after it has shift k. Setting the
                // flag keeps the closing loops from reporting this site a second time.
                if (dSites.ContainsKey(counterBasesDatabaseSinceQuery))
                {
                    dSites[counterBasesDatabaseSinceQuery] = true;
                    int anchor = Math.Min(i, dSequence.Length - 1 - i);
                    // The record is kept either way; the valid flag is true only when both
                    // characters pass the ATCG/indel validator.
                    if(val.IsValid(dSequence[i]) && val.IsValid(qSequence[i])) 
                    {
                        SNP snp = new SNP(pw.DatabaseParent, pw.QueryParent, dSequence[i], qSequence[i], pw.StartDatabase + db, counterBasesDatabaseSinceQuery, pw.StartQuery + q, counterBasesQuerySinceDatabase, pw.PlusPlusStrand, true, true, anchor);
                        snps.Add(snp);
                    }
                    else
                    {
                        SNP snp = new SNP(pw.DatabaseParent, pw.QueryParent, dSequence[i], qSequence[i], pw.StartDatabase + db, counterBasesDatabaseSinceQuery, pw.StartQuery + q, counterBasesQuerySinceDatabase, pw.PlusPlusStrand, true, false, anchor);
                        snps.Add(snp);
                    }                
                }
            }
            // The final database base's missing shifts are reported here, because no later base
            // column triggers the check inside the loop.
            foreach(KeyValuePair<int, bool> shift in dSites){
                if(!shift.Value) {
                    // Here i equals the alignment length, so the mirrored distance is -1 and is
                    // raised to 0.
                    int anchor = Math.Min(i, dSequence.Length - 1 - i);
                    if (anchor < 0)
                    {
                        anchor = 0;
                    }
                    int queryShift = shift.Key - counterBasesDatabaseSinceQuery;
                    SNP insertion = new SNP(pw.DatabaseParent, pw.QueryParent, '-', '-',
                            pw.StartDatabase + db, shift.Key, pw.StartQuery + q, queryShift, pw.PlusPlusStrand, true, true, anchor);
                    snps.Add(insertion);
                }
            }
            return snps;
        }

        /// <summary>
        /// Creates an extractor for one alignment that shares this instance's site table.
        /// </summary>
        public ISNPExtractor NewSNPExtactor(PairwiseNucleotideSequenceAlignment pw)
        {
            return new FullSNPExtractorSite_Indel(pw, snpSites);
        }
    }
}
