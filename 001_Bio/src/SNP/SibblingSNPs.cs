/*
 * Wraps a list of SNP sites and derives counts, filtered subsets and text rows from it. Nearly
 * every count property rebuilds the valid-SNP list from the sites through SNPSiteUtility on each
 * read, so nothing is cached and repeated reads repeat that work. Both GetSubset overloads select
 * sites into a new instance and leave this one unchanged. ToString joins the database parent,
 * ToString_All and ToString_Subset into one separator-delimited row whose columns follow
 * ToStringHeader.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Bio;

namespace Bio.SNP
{
    public class SibblingSNPs
    {
        /// <summary>
        /// Taken from the first site; it is null when the instance is built from an empty list,
        /// such as a subset where every site was filtered out.
        /// </summary>
        string databaseName;
        List<SNPSite> all;

        public SibblingSNPs(List<SNPSite> sites)
        {
            if (sites.Count > 0)
            {
                databaseName = sites[0].DatabaseParent;
            }
            else
            {
                databaseName = null;
            }
         
            // The list is stored as given, so later changes the caller makes to it show up in
            // every property here.
            all = sites;
        }

        public int Count_TagsHavingSNPs
        {
            get
            {
                // The dictionary serves only as a set of distinct QueryParent values, so a tag
                // with several SNPs counts once; SNPs from tags a, a and b give 2.
                Dictionary<string, int> counted = new Dictionary<string, int>();
                List<SNP> snps = SNPs_Valid;
                foreach (SNP snp in snps)
                {
                    if (!counted.ContainsKey(snp.QueryParent))
                    {
                        counted.Add(snp.QueryParent, 1);
                    }
                }
                return counted.Count;
            }
        }

        public List<SNPSite> SNPSites
        {
            get { return all; }
        }

        public List<SNP> SNPs_Valid
        {
            get
            {
                return Bio.SNP.SNPSiteUtility.GetSNPs_Valid(all);
            }
        }

        public List<SNP> SNPs_ValidAndInvalid
        {
            get
            {
                return Bio.SNP.SNPSiteUtility.GetSNPs_ValidAndInvalid(all);
            }
        }

        public Int32 Transitions
        {
            get
            {
                Int32 count = 0;
                // SNPs_Valid is rebuilt here, so reading both Transitions and Transversions
                // extracts the valid SNPs twice.
                foreach (SNP snp in SNPs_Valid)
                {
                    if (snp.Transition)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public Int32 Transversions
        {
            get
            {
                Int32 count = 0;
                foreach (SNP snp in SNPs_Valid)
                {
                    if (snp.Transversion)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public SibblingSNPs GetSubset(int minimumCount, float minimumProminenceInPercent)
        {
            List<SNPSite> subset = new List<SNPSite>();
            foreach (SNPSite site in all)
            {
                // Both thresholds are inclusive, and a site must meet both to be kept.
                if (site.Count_Valid >= minimumCount && site.SNPSiteProminence_Percent >= minimumProminenceInPercent)
                {
                    subset.Add(site);
                }
            }
            return new SibblingSNPs(subset);
        }
        
        public SibblingSNPs GetSubset(
            bool showPlusPlus,
            bool showPlusMinus,
            bool show_A,
            bool show_T,
            bool show_C,
            bool show_G,
            bool showIndel,
            int minCountAtLoci,
            int minAlleleAtLoci,
            int maxAlleleAtLoci,
            double minPicAtLoci,
            int minimumDistanceFromAlignmentsEnd,
            int? maxLowQualityTokens,
            int? minSequenceQualitySite,
            int? minSequenceQualityNeighborhood)
        {
            List<SNPSite> subset = new List<SNPSite>();
            SNPSite subsetSite;
            foreach (SNPSite site in all)
            {
                // Sites are first filtered SNP by SNP on strand, base, indel, distance from the
                // alignment end and quality. Sites with no valid SNP left are dropped before the
                // locus-level tests below.
                subsetSite = site.GetSubset(showPlusPlus, showPlusMinus, show_A, show_T, show_C, show_G, showIndel, minimumDistanceFromAlignmentsEnd, maxLowQualityTokens, minSequenceQualitySite, minSequenceQualityNeighborhood);
                if (subsetSite.Count_Valid > 0)
                {
                    subset.Add(subsetSite);
                }
            }

            {
                List<SNPSite> subsetLoci = new List<SNPSite>();
                foreach (SNPSite site in subset)
                {
                    // The allele count range is inclusive at both ends. PIC gets a 0.001 tolerance
                    // so values just under the minimum from rounding still pass; with minPicAtLoci
                    // 0.5, a PIC of 0.4995 is kept because it exceeds 0.499.
                    if (
                        site.Count_Alleles >= minAlleleAtLoci 
                        && site.Count_Alleles <= maxAlleleAtLoci 
                        && site.Count_Valid >= minCountAtLoci 
                        && site.PIC > minPicAtLoci - 0.001)
                    {
                        subsetLoci.Add(site);
                    }
                }
                return new SibblingSNPs(subsetLoci);
            }
        }

        public string DatabaseParent
        {
            get
            {
                return databaseName;
            }
        }

        public Int32 Count_SNPSites
        {
            get
            {
                return all.Count;
            }
        }

        public Int32 Count_SNPs_Valid
        {
            get
            {
                return SNPs_Valid.Count;
            }
        }

        public Int32 Count_PlusPlus
        {
            get
            {
                Int32 count = 0;
                foreach (SNP snp in SNPs_Valid)
                {
                    if (snp.PlusPlusStrand)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public static string ToStringHeader(string separatingString)
        {
            // There are ten column names in the same order that ToString writes: gene ID, three
            // counts from ToString_All, then six from ToString_Subset.
            return string.Format("gene_ID{0}count_SNPs_all{0}count_tags_having_a_SNP_all{0}count_SNP_sites_all{0}count_SNPs_subset{0}count_tags_having_a_SNP_subset{0}count_SNP_sites_subset{0}sense_percent{0}transitions_subset{0}transversions_subset", separatingString);
        }

        public string ToString_All(string separatingString)
        {
            return Count_SNPs_Valid + separatingString + Count_TagsHavingSNPs + separatingString + Count_SNPSites;
        }

        public string ToString_Subset(string separatingString)
        {
            StringBuilder subset = new StringBuilder("");
            subset.Append(Count_SNPs_Valid + separatingString);
            subset.Append(Count_TagsHavingSNPs + separatingString);
            subset.Append(Count_SNPSites + separatingString);
            // Percentage of valid SNPs on the plus-plus strand, with two decimals; 3 of 4 gives
            // 75.00. With no valid SNPs this is 0/0 in double arithmetic, which yields NaN instead
            // of throwing.
            subset.Append(String.Format("{0:f}", 100d * Count_PlusPlus / Count_SNPs_Valid) + separatingString);
            subset.Append(Transitions + separatingString);
            subset.Append(Transversions);
            
            return subset.ToString();
        }
        
        public string ToString(string separatingString)
        {
            // This is an overload taking a separator, not an override of object.ToString. Both the
            // "all" and "subset" parts are computed from this same instance.
            return DatabaseParent + separatingString + ToString_All(separatingString) + separatingString + ToString_Subset(separatingString);
        }
    }
}
