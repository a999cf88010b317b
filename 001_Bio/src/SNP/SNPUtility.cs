namespace Bio.SNP
{
    using System.Collections.Generic;

    /// <summary>
    /// Helper method to process SNPs which is supposed to reside at one position.
    /// </summary>
    public class SNPUtility
    {
        /// <summary>
        /// SNP sort class. Sort in a ascending order. Depending on database name and database position.
        /// </summary>
        public class SortSNPs_DatabaseName_DatabasePosition : IComparer<SNP>
        {
            public SortSNPs_DatabaseName_DatabasePosition()
            {

            }

            int IComparer<SNP>.Compare(SNP snp1, SNP snp2)
            {
                // Orders first by database parent using culture-sensitive string comparison, then
                // by base position, then by indel shift, all ascending. SNPs that are equal on all
                // three compare as 0, and List.Sort does not keep their original order.
                int r = string.Compare(snp1.DatabaseParent, snp2.DatabaseParent);
                if (r == 0)
                {
                    if (snp1.SiteBasis_Database < snp2.SiteBasis_Database)
                    {
                        return -1;
                    }
                    else if (snp1.SiteBasis_Database > snp2.SiteBasis_Database)
                    {
                        return +1;
                    }
                    else
                    {
                        if (snp1.SiteIndelShift_Database < snp2.SiteIndelShift_Database)
                        {
                            return -1;
                        }
                        else if (snp1.SiteIndelShift_Database > snp2.SiteIndelShift_Database)
                        {
                            return +1;
                        }
                    }
                    return 0;
                }
                else
                {
                    return r;
                }
            }
        }


        /// <summary>
        /// SNP sort class. Sort in a ascending order. Depending on database name and database position and alleles
        /// </summary>
        public class SortSNPs_DatabaseName_DatabasePosition_Allele : IComparer<SNP>
        {
            public SortSNPs_DatabaseName_DatabasePosition_Allele()
            {

            }

            int IComparer<SNP>.Compare(SNP snp1, SNP snp2)
            {
                // Same ordering as the position comparer, with the query character as the final
                // ascending key. SNPs at one site are therefore grouped by allele.
                int r = string.Compare(snp1.DatabaseParent, snp2.DatabaseParent);
                if (r == 0)
                {
                    if (snp1.SiteBasis_Database < snp2.SiteBasis_Database)
                    {
                        return -1;
                    }
                    else if (snp1.SiteBasis_Database > snp2.SiteBasis_Database)
                    {
                        return +1;
                    }
                    else
                    {
                        if (snp1.SiteIndelShift_Database < snp2.SiteIndelShift_Database)
                        {
                            return -1;
                        }
                        else if (snp1.SiteIndelShift_Database > snp2.SiteIndelShift_Database)
                        {
                            return +1;
                        }
                        else
                        {
                            if (snp1.QueryChar > snp2.QueryChar)
                            {
                                return +1;
                            }
                            else if (snp1.QueryChar < snp2.QueryChar)
                            {
                                return -1;
                            }
                            else
                            {
                                return 0;
                            }
                        }
                    }
                }
                else
                {
                    return r;
                }
            }
        }


        /// <summary>
        /// SNP list sort class. Sorts by Count.
        /// </summary>
        public class SortSNPList_Count : IComparer<List<SNP>>
        {
            public SortSNPList_Count()
            {

            }

            int IComparer<List<SNP>>.Compare(List<SNP> li1, List<SNP> li2)
            {
                // Orders lists by descending count: a longer list compares as smaller and is
                // sorted first.
                if (li1.Count < li2.Count)
                {
                    return +1;
                }
                else if (li1.Count > li2.Count)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }


        /// <summary>
        /// Returns a collection of  snp sites, based on the provided list of SNPs.
        /// Each site as a list of SNPs which have the same position in the database.
        /// </summary>
        /// <param name="snps">Reference to the list of SNPs</param>
        /// <returns>A collection of snp sites</returns>
        public static List<SNPSite> GetSNPSites(List<SNP> snps)
        {
            List<SNPSite> sites = new List<SNPSite>();
            
            List<SNP> temporary = new List<SNP>();
            // Sorting is required before grouping: the loop below only compares each SNP with the
            // last one collected, so equal positions must be adjacent. This sorts the caller's
            // list in place, so the caller sees the reordered list afterwards.
            snps.Sort(new SortSNPs_DatabaseName_DatabasePosition());

            // An empty input returns an empty site list instead of creating a site with no SNPs.
            if (snps.Count > 0)
            {
                temporary.Add(snps[0]);
            }
            else
            {
                return sites;
            }

            // Walks the sorted SNPs once. A new site starts whenever database parent, base
            // position or indel shift differs from the previous SNP; for example positions
            // (chrA,10,0),(chrA,10,0),(chrA,10,1) give two sites of sizes 2 and 1.
            for (int i = 1; i < snps.Count; i++)
            {
                SNP si = temporary[temporary.Count - 1];

                if ((si.DatabaseParent == snps[i].DatabaseParent) && 
                    (si.SiteBasis_Database == snps[i].SiteBasis_Database) && 
                    (si.SiteIndelShift_Database == snps[i].SiteIndelShift_Database))
                {
                    temporary.Add(snps[i]);
                }
                else
                {
                    sites.Add(new SNPSite(temporary));
                    temporary = new List<SNP>();
                    temporary.Add(snps[i]);
                }
            }

            // The last group is never closed inside the loop, so it is added here. The list is
            // non-empty at this point because the empty case returned early.
            sites.Add(new SNPSite(temporary));
            return sites;

        }


        /// <summary>
        /// From a list of SNPs, returns those SNPs which do have a SNP site, specified by the snpSites parameter.
        /// That means those snps which occur at sites having snp sites defined by the snpSite parameter.
        /// </summary>
        /// <param name="snps">List of SNPs</param>
        /// <param name="snpSite">List of SNP sites</param>
        /// <returns>The SNPs located at one of the given sites</returns>
        public static List<SNP> GetSNPsHavingSNPSite(List<SNP> snps, List<SNPSite> snpSite)
        {
            List<SNP> snpsAtSites = new List<SNP>();
            // With no SNPs the site list is never examined.
            if (snps.Count < 1)
            {
                return snpsAtSites;
            }

            // dictionary which stores the contents of the SNPSites. Key is database Name, next element is 
            // a dictionary storing siteBase (key) and a set of siteIndelShifts. This last level is a SET.
            // meaning that only one element per indel shift can live there.
            Dictionary<string, Dictionary<int, Dictionary<int, byte>>> keepDictionary = new Dictionary<string, Dictionary<int, Dictionary<int, byte>>>();

            foreach (SNPSite site in snpSite)
            {
                // Duplicate sites collapse into one entry. The ContainsKey checks keep Add from
                // throwing on a repeated parent, base or shift.
                if (keepDictionary.ContainsKey(site.DatabaseParent))
                {
                    Dictionary<int, Dictionary<int, byte>> shiftsByBase = keepDictionary[site.DatabaseParent];

                    if (shiftsByBase.ContainsKey(site.SiteBase_Database))
                    {
                        Dictionary<int, byte> shifts = shiftsByBase[site.SiteBase_Database];

                        if (!shifts.ContainsKey(site.SiteIndelShift_Database))
                        {
                            shifts.Add(site.SiteIndelShift_Database, 48);
                        }
                    }
                    else
                    {
                        Dictionary<int, byte> shifts = new Dictionary<int, byte>();
                        shifts.Add(site.SiteIndelShift_Database, 48);
                        shiftsByBase.Add(site.SiteBase_Database, shifts);
                    }

                }
                else
                {
                    Dictionary<int, Dictionary<int, byte>> shiftsByBase = new Dictionary<int, Dictionary<int, byte>>();
                    Dictionary<int, byte> shifts = new Dictionary<int, byte>();
                    shifts.Add(site.SiteIndelShift_Database, 48);
                    shiftsByBase.Add(site.SiteBase_Database, shifts);
                    keepDictionary.Add(site.DatabaseParent, shiftsByBase);
                }
            }


            // Keeps input order and keeps every SNP whose parent, base position and indel shift
            // all match some site. Several SNPs at one site are all returned.
            foreach (SNP snp in snps)
            {
                if (keepDictionary.ContainsKey(snp.DatabaseParent))
                {
                    if (keepDictionary[snp.DatabaseParent].ContainsKey(snp.SiteBasis_Database))
                    {
                        if (keepDictionary[snp.DatabaseParent][snp.SiteBasis_Database].ContainsKey(snp.SiteIndelShift_Database))
                        {
                            snpsAtSites.Add(snp);
                        }
                    }
                }
            }

            return snpsAtSites;
        }


        /// <summary>
        /// Returns a dictionary of snp, with database name as keys.
        /// </summary>
        /// <param name="snps">Reference to the list of snps to use.</param>
        /// <returns>Dictionary of database names as keys, and the respective list of snps as value.</returns>
        public static Dictionary<string, List<SNP>> GetSNPDictionary_DatabaseName(List<SNP> snps)
        {
            Dictionary<string, List<SNP>> snpsByDatabase = new Dictionary<string, List<SNP>>();
            // Groups SNPs by database parent. Each list keeps the input order, and the dictionary
            // holds one key per distinct name.
            foreach (SNP snp in snps)
            {
                if (snpsByDatabase.ContainsKey(snp.DatabaseParent))
                {
                    snpsByDatabase[snp.DatabaseParent].Add(snp);
                }
                else
                {
                    List<SNP> addSnps = new List<SNP>();
                    addSnps.Add(snp);
                    snpsByDatabase.Add(snp.DatabaseParent, addSnps);
                }
            }
            return snpsByDatabase;
        }


        /// <summary>
        /// Returns a dictionary of snp, with query name as keys.
        /// </summary>
        /// <param name="snps">Reference to the list of snps to use.</param>
        /// <returns>Dictionary of query names as keys, and the respective list of snps as value.</returns>
        public static Dictionary<string, List<SNP>> GetSNPDictionary_QueryName(List<SNP> snps)
        {
            Dictionary<string, List<SNP>> snpsByQuery = new Dictionary<string, List<SNP>>();
            // Same grouping as above, keyed by query parent instead of database parent.
            foreach (SNP snp in snps)
            {
                if (snpsByQuery.ContainsKey(snp.QueryParent))
                {
                    snpsByQuery[snp.QueryParent].Add(snp);
                }
                else
                {
                    List<SNP> addSnps = new List<SNP>();
                    addSnps.Add(snp);
                    snpsByQuery.Add(snp.QueryParent, addSnps);
                }
            }
            return snpsByQuery;
        }
        
        
        /// <summary>
        /// Returns a dictionary of snp sites, with database parent name.
        /// </summary>
        /// <param name="snps">Reference to the list of snps.</param>
        /// <returns>dictionary.</returns>
        public static Dictionary<string, List<SNPSite>> GetSNPSiteDictionary_DatabaseName(List<SNP> snps)
        {
            // Sorts the caller's list in place as a side effect of building the sites.
            List<SNPSite> sites = GetSNPSites(snps);
            return SNPSiteUtility.GetSNPSiteDictionary_DatabaseName(sites);
        }


        /// <summary>
        /// Obtain a list of sibbling SNPs, one per database parent, based on the provided list of SNPs.
        /// </summary>
        /// <param name="snps">A reference of the List of SNPs to use.</param>
        /// <returns>a collection of SibblingSNPs</returns>
        public static List<SibblingSNPs> GetSNPSibblings(List<SNP> snps)
        {
            // One SibblingSNPs per database parent, built from all sites of that parent.
            Dictionary<string, List<SNPSite>> sites = GetSNPSiteDictionary_DatabaseName(snps);
            List<SibblingSNPs> ret = new List<SibblingSNPs>();
            foreach (List<SNPSite> li in sites.Values)
            {
                ret.Add(new SibblingSNPs(li));
            }
            
            return ret;
        }
    }
}
