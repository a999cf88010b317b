/*
 * Writes SNP sites as tab-delimited text under a '#' header and reads such files back. Only sites
 * with Count_Valid above zero are written, and reading restores just the parent and position from
 * the first two columns, so counts and PIC are not read back.
 */
using System;
using System.Collections.Generic;
using Bio.SNP;
using System.IO;

namespace Bio.IO.SNP
{
    public class SNPSiteIO
    {
        public static void WriteSNPSites(System.IO.StreamWriter sw, List<SNPSite> snpSites)
        {
            sw.WriteLine("#SNP LOCI");
            sw.WriteLine("#database_parent\tdatabase_position\tcount_subset\tcount_alleles_subset\tcount_pic_subset");
            sw.WriteLine("#only loci which having a subset count larger than zero are writen");
            sw.WriteLine();
            foreach (SNPSite snpS in snpSites)
            {
                if (snpS.Count_Valid > 0)
                {
                    // {4:f} writes PIC in fixed-point form with the current culture's default
                    // number of decimals.
                    sw.WriteLine(String.Format("{0}\t{1}\t{2}\t{3}\t{4:f}", new object[] { snpS.DatabaseParent, snpS.SiteID_Database, snpS.Count_Valid, snpS.Count_Alleles, snpS.PIC }));
                }
            }
        }

        public static List<SNPSite> ReadSNPSites(StreamReader sr)
        {
            List<SNPSite> lis = new List<SNPSite>();
            string l = "";
            while ((l = sr.ReadLine()) != null)
            {
                l = l.Trim();
                if (l != "" && !l.StartsWith("#"))
                {
                    // A data line without a tab has no second field and throws.
                    string[] line = l.Split('\t');
                    SNPSite sS = new SNPSite(line[0], line[1]);
                    lis.Add(sS);
                }
            }
            return lis;
        }

    }
}
