namespace Bio.SNP
{
    using System.Collections.Generic;

    using System;
    public struct SNPBenchmarks
    {

        /// <summary>
        /// Wrong positives
        /// </summary>
        private int wrongPositives;
        /// <summary>
        /// Sensitifity
        /// </summary>
        private float sensitivity;
        /// <summary>
        /// Specificity
        /// </summary>
        private float specificity;
        /// <summary>
        /// False negatives
        /// </summary>
        private int falseNegatives;
        /// <summary>
        /// Count data in subset
        /// </summary>
        private int countDataSubset;
        /// <summary>
        /// Count not data in subset
        /// </summary>
        private int countNotdataSubset;
        /// <summary>
        /// Count data in all
        /// </summary>
        private int countDataAll;
        /// <summary>
        /// Count not data in all
        /// </summary>
        private int countNotdataAll;
        /// <summary>
        /// True negatives
        /// </summary>
        private int tn;
        /// <summary>
        /// False negatives
        /// </summary>
        private int fn;
        /// <summary>
        /// True positives
        /// </summary>
        private int tp;
        /// <summary>
        /// false positives
        /// </summary>
        private int fp;


        /// <summary>
        /// Gets/sets the wrong positives
        /// </summary>
        public int WrongPositives
        {
            get { return wrongPositives; }
            set { wrongPositives = value; }
        }
        /// <summary>
        /// Get/sets the sensitifity
        /// </summary>
        public float Sensitivity
        {
            get { return sensitivity; }
            set { sensitivity = value; }
        }
        /// <summary>
        /// gets/sets the specificity
        /// </summary>
        public float Specificity
        {
            get { return specificity; }
            set { specificity = value; }
        }
        /// <summary>
        /// gets/sets the false negatives
        /// </summary>
        public int FalseNegatives
        {
            get { return falseNegatives; }
            set { falseNegatives = value; }
        }
        /// <summary>
        /// gets/sets the count data subset
        /// </summary>
        public int CountDataSubset
        {
            get { return countDataSubset; }
            set { countDataSubset = value; }
        }
        /// <summary>
        /// gets/sets the count not data subset
        /// </summary>
        public int CountNotdataSubset
        {
            get { return countNotdataSubset; }
            set { countNotdataSubset = value; }
        }
        /// <summary>
        /// gets/sets the count data all
        /// </summary>
        public int CountDataAll
        {
            get { return countDataAll; }
            set { countDataAll = value; }
        }
        /// <summary>
        /// gets/setsthe count not data all
        /// </summary>
        public int CountNotdataAll
        {
            get { return countNotdataAll; }
            set { countNotdataAll = value; }
        }
        /// <summary>
        /// gets/sets the true negatives
        /// </summary>
        public int Tn
        {
            get { return tn; }
            set { tn = value; }
        }
        /// <summary>
        /// gets/sets the false negatives
        /// </summary>
        public int Fn
        {
            get { return fn; }
            set { fn = value; }
        }
        /// <summary>
        /// gets/sets the true positives
        /// </summary>
        public int Tp
        {
            get { return tp; }
            set { tp = value; }
        }
        /// <summary>
        /// gets/sets the false positives
        /// </summary>
        public int Fp
        {
            get { return fp; }
            set { fp = value; }
        }
    }


    /// <summary>
    /// Provides with methods to access and create SNPSites.
    /// </summary>
    public class SNPSiteUtility
    {
        /// <summary>
        /// Class for comparing the SNP Sites. Sorts by gene ID and frequency of major allele.
        /// </summary>
        public class SortSNPSites_GeneID_Frequency : IComparer<SNPSite>
        {
            public SortSNPSites_GeneID_Frequency()
            {

            }

            int IComparer<SNPSite>.Compare(SNPSite sl1, SNPSite sl2)
            {
                // Orders by database parent ascending, then by valid count descending, so within
                // each parent the site with the most valid SNPs comes first.
                int r = string.Compare(sl1.DatabaseParent, sl2.DatabaseParent);
                if (r == 0)
                {
                    if (sl1.Count_Valid < sl2.Count_Valid)
                    {
                        return +1;
                    }
                    else if (sl1.Count_Valid > sl2.Count_Valid)
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return r;
                }
            }
        }

        /// <summary>
        /// Class for comparing the SNP Sites. Sorts by gene ID and polymorphism information.
        /// </summary>
        public class SortSNPSites_GeneID_PIC : IComparer<SNPSite>
        {
            public SortSNPSites_GeneID_PIC()
            {

            }

            int IComparer<SNPSite>.Compare(SNPSite sl1, SNPSite sl2)
            {
                // Orders by database parent ascending, then by PIC descending.
                int r = string.Compare(sl1.DatabaseParent, sl2.DatabaseParent);
                if (r == 0)
                {
                    if (sl1.PIC < sl2.PIC)
                    {
                        return +1;
                    }
                    else if (sl1.PIC > sl2.PIC)
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return r;
                }
            }
        }


        /// <summary>
        /// Compares SNP sites by polymorphism information.
        /// </summary>
        public class SortSNPSites_PIC : IComparer<SNPSite>
        {
            public SortSNPSites_PIC()
            {

            }

            int IComparer<SNPSite>.Compare(SNPSite sl1, SNPSite sl2)
            {
                // Orders by PIC descending, ignoring the parent.
                if (sl1.PIC < sl2.PIC)
                {
                    return +1;
                }
                else if (sl1.PIC > sl2.PIC)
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
        /// Class for comparing the SNP Sites. Sorts by count of valid snps, descending.
        /// </summary>
        public class SortSNPSite_Frequency : IComparer<SNPSite>
        {
            public SortSNPSite_Frequency()
            {

            }

            int IComparer<SNPSite>.Compare(SNPSite s1, SNPSite s2)
            {
                // Orders by valid count descending.
                if (s1.Count_Valid < s2.Count_Valid)
                {
                    return +1;
                }
                else if (s1.Count_Valid > s2.Count_Valid)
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
        /// Scores the subset against all sites. Only sites whose alleles include the database
        /// character are counted. At each such site, val is the count of SNPs with the database
        /// allele and inv is the largest count of any other allele. A site counts toward "data"
        /// when val is greater than inv and toward "notdata" when inv is greater than val. Ties are
        /// divided evenly between the two, so 5 ties add 2 to each.
        /// </summary>
        public static SNPBenchmarks GetSNPBenchmarks(List<SNPSite> all, List<SNPSite> subset)
        {
            SNPBenchmarks retStruct = new SNPBenchmarks();

            int countSites = 0;
            int countValid = 0;

            int countQuality = 0;

            foreach (SNPSite snp_site in all)
            {
                // Sites without a database-character allele are skipped completely and do not
                // count toward countSites.
                if (snp_site.Alleles.ContainsKey(snp_site.DatabaseCharacter))
                {
                    countSites++;
                    int val = 0;
                    int inv = 0;

                    foreach (KeyValuePair<char, List<SNP>> snp_list in snp_site.Alleles)
                    {
                        if (snp_list.Key == snp_site.DatabaseCharacter)
                        {
                            val = snp_list.Value.Count;
                        }
                        else
                        {
                            if (snp_list.Value.Count > inv)
                            {
                                inv = snp_list.Value.Count;
                            }
                        }
                    }
                    if (val > inv)
                    {
                        retStruct.CountDataAll += 1;
                    }
                    else if (val == inv)
                    {
                        countQuality++;
                    }
                    else if (inv > val)
                    {
                        retStruct.CountNotdataAll += 1;
                    }
                    else
                    {
                        throw new Exception("Impossible");
                    }
                }
            }

            // Integer division drops an odd tie. For example, 3 ties add 1 to each side, and the
            // third tie is not counted at all.
            retStruct.CountDataAll += countQuality/2;
            retStruct.CountNotdataAll += countQuality/2;

            countQuality = 0;

            foreach (SNPSite snp_site in subset)
            {
                if (snp_site.Alleles.ContainsKey(snp_site.DatabaseCharacter))
                {
                    countValid++;
                    int val = 0;
                    int inv = 0;

                    foreach (KeyValuePair<char, List<SNP>> snp_list in snp_site.Alleles)
                    {
                        if (snp_list.Key == snp_site.DatabaseCharacter)
                        {
                            val = snp_list.Value.Count;
                        }
                        else
                        {
                            if (snp_list.Value.Count > inv)
                            {
                                inv = snp_list.Value.Count;
                            }
                        }
                    }
                    if (val > inv)
                    {
                        retStruct.CountDataSubset += 1;
                    }
                    else if (val == inv)
                    {
                        countQuality++;
                    }
                    else if (inv > val)
                    {
                        retStruct.CountNotdataSubset += 1;
                    }
                    else
                    {
                        throw new Exception("Impossible");
                    }




                }
            }

            retStruct.CountDataSubset += countQuality/2;
            retStruct.CountNotdataSubset += countQuality/2;
            // at the end we have all the datas.

            retStruct.Tp = retStruct.CountNotdataSubset * 2;
            // False positives are valid subset sites beyond the true positives. The value is
            // clamped at zero because Tp is twice the subset notdata count and can exceed
            // countValid.
            retStruct.Fp = countValid - retStruct.Tp;
            if (retStruct.Fp < 0)
            {
                retStruct.Fp = 0;
            }
            retStruct.Fn = retStruct.CountNotdataAll * 2 - retStruct.Tp;
            // Tn is still 0 when it is subtracted here, so in effect Tn = countSites - Fn - Tp.
            // For example, 100 sites, Tp 10 and Fn 6 give Tn 84.
            retStruct.Tn = countSites - retStruct.Fn - retStruct.Tp - retStruct.Tn;
 

            // A negative Tn throws instead of being returned as a count.
            if (retStruct.Tn < 0)
            {
                throw new Exception("should not happen");
            }

            // Both values are percentages. In float arithmetic a zero denominator gives NaN or
            // Infinity instead of throwing, for example when the subset and all sites have no
            // notdata sites.
            retStruct.Sensitivity = 100f * retStruct.Tp / (retStruct.Tp + retStruct.Fn);
            retStruct.Specificity = 100f * retStruct.Tn / (retStruct.Fp + retStruct.Tn);

            return retStruct;
        }


        /// <summary>
        /// Creates a dictionary of lists of snpsites, with databse name being the key.
        /// </summary>
        /// <param name="snpSites">Reference to the list of snpsites.</param>
        /// <returns>A dictionary.</returns>
        public static Dictionary<string, List<SNPSite>> GetSNPSiteDictionary_DatabaseName(List<SNPSite> snpSites)
        {
            // Groups sites by database parent, keeping the input order within each list.
            Dictionary<string, List<SNPSite>> dict = new Dictionary<string, List<SNPSite>>();

            for (int i = 0; i < snpSites.Count; i++)
            {
                if (dict.ContainsKey(snpSites[i].DatabaseParent))
                {
                    dict[snpSites[i].DatabaseParent].Add(snpSites[i]);

                }
                else
                {
                    List<SNPSite> tempLi = new List<SNPSite>();
                    tempLi.Add(snpSites[i]);
                    dict.Add(snpSites[i].DatabaseParent, tempLi);
                }
            }
            return dict;
        }


        /// <summary>
        /// Obtain a list of sibbling SNPs, one per database parent, based on the provided list of SNPSites.
        /// </summary>
        /// <param name="sites">A reference of the List of SNPSites to use.</param>
        /// <returns>a collection of SibblingSNPs</returns>
        public static List<SibblingSNPs> GetSNPSibblings(List<SNPSite> sites)
        {
            // Builds one SibblingSNPs per database parent from the grouped sites.
            Dictionary<string, List<SNPSite>> sitesByDatabase = GetSNPSiteDictionary_DatabaseName(sites);
            List<SibblingSNPs> ret = new List<SibblingSNPs>();
            foreach (List<SNPSite> li in sitesByDatabase.Values)
            {
                ret.Add(new SibblingSNPs(li));
            }

            return ret;
        }


        /// <summary>
        /// From a SNPSet array, returns all snps which are valid.
        /// </summary>
        /// <param name="site">Reference to SNPSet array.</param>
        /// <returns>Array of SNPs.</returns>
        public static List<SNP> GetSNPs_Valid(List<SNPSite> site)
        {
            List<SNP> ret = new List<SNP>();

            // Concatenates the valid SNPs of every site, in site order.
            foreach (SNPSite st in site)
            {
                ret.AddRange(st.SNPs_Valid);
            }

            return ret;
        }


        /// <summary>
        /// From a SNPSet array, returns all snps, valid and invalid.
        /// </summary>
        /// <param name="site">Reference to SNPSet array.</param>
        /// <returns>Array of SNPs.</returns>
        public static List<SNP> GetSNPs_ValidAndInvalid(List<SNPSite> site)
        {
            List<SNP> ret = new List<SNP>();

            // For each site, its valid SNPs come first, then its invalid ones.
            foreach (SNPSite st in site)
            {
                ret.AddRange(st.SNPs_Valid);
                ret.AddRange(st.SNPs_Invalid);
            }

            return ret;
        }
    }
}
