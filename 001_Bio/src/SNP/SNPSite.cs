using System.Collections.Generic;

namespace Bio.SNP
{
    /// <summary>
    /// The SNPs of all tags at one site of a database sequence (base position plus indel shift).
    /// Valid SNPs are grouped into alleles by their query character.
    /// </summary>
    public class SNPSite
    {
        private string databaseParent;
        private int siteBase_database;
        private int siteIndelShift_database;
        private char databaseCharacter;
        private List<SNP> snps_valid = new List<SNP>();
        private List<SNP> snps_invalid = new List<SNP>();
        private Dictionary<char, List<SNP>> alleles = new Dictionary<char, List<SNP>>();

        /// <summary>
        /// All SNPs must lie at the same site; the site is taken from the first one.
        /// </summary>
        public SNPSite(List<SNP> snps)
        {
            this.databaseParent = snps[0].DatabaseParent;
            this.siteBase_database = snps[0].SiteBasis_Database;
            this.siteIndelShift_database = snps[0].SiteIndelShift_Database;
            this.databaseCharacter = snps[0].DatabaseChar;
            this.AddSNPs(snps);
        }

        /// <summary>
        /// A site without SNPs; the site ID has the form "basis-shift".
        /// </summary>
        public SNPSite(string databaseParent, string siteID_database)
        {
            this.databaseParent = databaseParent;
            string[] splitResult = siteID_database.Split('-');
            this.siteBase_database = System.Convert.ToInt32(splitResult[0]);
            this.siteIndelShift_database = System.Convert.ToInt32(splitResult[1]);
        }

        private SNPSite(SNPSite site, List<SNP> snps)
        {
            this.databaseParent = site.databaseParent;
            this.siteBase_database = site.siteBase_database;
            this.siteIndelShift_database = site.siteIndelShift_database;
            this.databaseCharacter = site.databaseCharacter;
            this.AddSNPs(snps);
        }

        private void AddSNPs(List<SNP> snps)
        {
            foreach (SNP snp in snps)
            {
                if (snp.Valid)
                {
                    this.snps_valid.Add(snp);
                    if (!this.alleles.ContainsKey(snp.QueryChar))
                    {
                        this.alleles.Add(snp.QueryChar, new List<SNP>());
                    }
                    this.alleles[snp.QueryChar].Add(snp);
                }
                else
                {
                    this.snps_invalid.Add(snp);
                }
            }
        }

        /// <summary>
        /// A new site holding the SNPs that pass every filter. A SNP is an indel when either
        /// character is a gap; other characters than A, T, C, G and the gap pass the base filters.
        /// A quality limit that is given is failed by a SNP without that value.
        /// </summary>
        public SNPSite GetSubset(bool showPlusPlus, bool showPlusMinus, bool show_A, bool show_T, bool show_C, bool show_G, bool showIndel,
            int minimumDistanceFromAlignmentsEnd, int? maxLowQualityTokens = null, int? minSequenceQualitySite = null, int? minSequenceQualityNeighborhood = null)
        {
            List<SNP> subset = new List<SNP>();
            List<SNP> all = new List<SNP>(this.snps_valid);
            all.AddRange(this.snps_invalid);
            foreach (SNP snp in all)
            {
                bool shown;
                if (snp.DatabaseChar == '-' || snp.QueryChar == '-')
                {
                    shown = showIndel;
                }
                else
                {
                    switch (char.ToUpper(snp.QueryChar))
                    {
                        case 'A': shown = show_A; break;
                        case 'T': shown = show_T; break;
                        case 'C': shown = show_C; break;
                        case 'G': shown = show_G; break;
                        default: shown = true; break;
                    }
                }
                if (shown
                    && (snp.PlusPlusStrand ? showPlusPlus : showPlusMinus)
                    && (snp.DistanceFromAlignmentEnd == null || snp.DistanceFromAlignmentEnd >= minimumDistanceFromAlignmentsEnd)
                    && (maxLowQualityTokens == null || snp.AlignmentQualityTokens <= maxLowQualityTokens)
                    && (minSequenceQualitySite == null || snp.SequenceQualityAtSite >= minSequenceQualitySite)
                    && (minSequenceQualityNeighborhood == null || snp.SequenceQualityInNeighborhood >= minSequenceQualityNeighborhood))
                {
                    subset.Add(snp);
                }
            }
            return new SNPSite(this, subset);
        }

        public string DatabaseParent
        {
            get { return this.databaseParent; }
        }

        /// <summary>
        /// "basis-shift", as in SNP.SiteID_Database.
        /// </summary>
        public string SiteID_Database
        {
            get { return string.Format("{0}-{1}", this.siteBase_database, this.siteIndelShift_database); }
        }

        public int SiteBase_Database
        {
            get { return this.siteBase_database; }
        }

        public int SiteIndelShift_Database
        {
            get { return this.siteIndelShift_database; }
        }

        public char DatabaseCharacter
        {
            get { return this.databaseCharacter; }
        }

        /// <summary>
        /// The valid SNPs by query character; the database character is the reference allele.
        /// </summary>
        public Dictionary<char, List<SNP>> Alleles
        {
            get { return this.alleles; }
        }

        public List<SNP> SNPs_Valid
        {
            get { return this.snps_valid; }
        }

        public List<SNP> SNPs_Invalid
        {
            get { return this.snps_invalid; }
        }

        public int Count_Valid
        {
            get { return this.snps_valid.Count; }
        }

        public int Count_ValidAndInvalid
        {
            get { return this.snps_valid.Count + this.snps_invalid.Count; }
        }

        public int Count_Alleles
        {
            get { return this.alleles.Count; }
        }

        /// <summary>
        /// Valid SNPs of tags on the plus strand.
        /// </summary>
        public int Count_PlusPlus
        {
            get
            {
                int count = 0;
                foreach (SNP snp in this.snps_valid)
                {
                    if (snp.PlusPlusStrand) count++;
                }
                return count;
            }
        }

        public int Count_Transitions
        {
            get
            {
                int count = 0;
                foreach (SNP snp in this.snps_valid)
                {
                    if (snp.Transition) count++;
                }
                return count;
            }
        }

        public int Count_Transversions
        {
            get
            {
                int count = 0;
                foreach (SNP snp in this.snps_valid)
                {
                    if (snp.Transversion) count++;
                }
                return count;
            }
        }

        public float PercentValidSNPs
        {
            get { return 100f * this.Count_Valid / this.Count_ValidAndInvalid; }
        }

        /// <summary>
        /// Percent of the valid SNPs whose query character differs from the database character.
        /// </summary>
        public float SNPSiteProminence_Percent
        {
            get
            {
                int differing = 0;
                foreach (SNP snp in this.snps_valid)
                {
                    if (snp.QueryChar != snp.DatabaseChar) differing++;
                }
                return 100f * differing / this.Count_Valid;
            }
        }

        /// <summary>
        /// Polymorphism information content of the allele frequencies:
        /// 1 - sum(p_i^2) - sum over i &lt; j of 2 p_i^2 p_j^2; 0 for a site without valid SNPs.
        /// </summary>
        public double PIC
        {
            get
            {
                List<double> frequencies = new List<double>();
                foreach (List<SNP> allele in this.alleles.Values)
                {
                    frequencies.Add((double)allele.Count / this.Count_Valid);
                }
                double pic = frequencies.Count > 0 ? 1 : 0;
                for (int i = 0; i < frequencies.Count; i++)
                {
                    pic -= frequencies[i] * frequencies[i];
                    for (int j = i + 1; j < frequencies.Count; j++)
                    {
                        pic -= 2 * frequencies[i] * frequencies[i] * frequencies[j] * frequencies[j];
                    }
                }
                return pic;
            }
        }
    }
}
