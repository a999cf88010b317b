/*
 * Runs a two-pass SNP pipeline over a set of pairwise alignments, and all of it happens inside the
 * constructor. In the first pass, every alignment reports its mismatching columns as half SNPs.
 * These are grouped into sites, and the valid SNPs are kept from sites where some allele reaches
 * the count threshold. Those sites, keyed by database name, drive a second pass that revisits
 * every alignment and records its base at each site. The resulting sites are then filtered on
 * allele count, allele percentage and coverage, and the counts from each stage are exposed through
 * the Count_ properties.
 */
using System.Collections.Generic;
using System.Linq;
using Bio.Alignment.Pairwise;

namespace Bio.SNP
{
    /// <summary>
    /// Extracts SNPs from pairwise alignments
    /// </summary>
    public class FullSNPExtractor
    {
        /// <summary>
        /// Passed to GetSubset in the first pass only; the second pass passes 0 in its place.
        /// </summary>
        int minDistanceFromEnd = 10;

        int minAlleleFrequencyCount;
        float minAlleleFrequencyPercent;
        int minAlleles;
        int maxAlleles;
        int minCoverage;
        List<IPairwiseNucleotideSequenceAlignmentContainer> pwa;
        bool considerIndel;
        ISNPQualityAlignment quality;

        /// <summary>
        /// Statistics filled in by ExtractSNPs; they hold meaningful values only once the
        /// constructor has returned.
        /// </summary>
        int countHalfSNPs = 0, countHalfSNPsites = 0, countAlignmentLength = 0, countInitialFullSNPs = 0, countInitialFullSNPSites = 0, countEndFullSNPs = 0, countEndFullSNPSites = 0;

        /// <summary>
        /// Final result list; it stays null until ExtractSNPs has run.
        /// </summary>
        List<SNP> toRet;

        public FullSNPExtractor(List<IPairwiseNucleotideSequenceAlignmentContainer> pwa, bool considerIndel, ISNPQualityAlignment quality, int minAllelFrequencyCount, float minAlleleFrequencyPercent, int minAlleles, int maxAlleles, int minCoverage)
        {
            this.considerIndel = considerIndel;
            this.pwa = pwa;
            this.quality = quality;
            this.minAlleleFrequencyCount = minAllelFrequencyCount;
            this.minAlleleFrequencyPercent = minAlleleFrequencyPercent;
            this.minAlleles = minAlleles;
            this.maxAlleles = maxAlleles;
            this.minCoverage = minCoverage;

            // All the work happens here, so GetSNPs and every counter are ready as soon as the
            // object exists.
            ExtractSNPs();

        }

        private void ExtractSNPs()
        {
            ISNPExtractor halfExtractor;
            // The same extractor object is assigned to every container; with indels on, the indel
            // variant also records gap offsets for each half SNP.
            if (considerIndel) halfExtractor = new HalfSNPExtractor_Indel();
            else halfExtractor = new HalfSNPExtractor();

            //produces half SNPs
            List<SNP> pwas_SNPs = new List<SNP>();
            foreach (IPairwiseNucleotideSequenceAlignmentContainer pwaC in pwa)
            {
                countAlignmentLength += (int)pwaC.Length;
                pwaC.SNPExtractor = halfExtractor;
                pwas_SNPs.AddRange(pwaC.GetSNPs());
            }
            countHalfSNPs = pwas_SNPs.Count;

            //produces half SNP Sites
            List<SNPSite> halfSNPSites = SNPUtility.GetSNPSites(pwas_SNPs);
            countHalfSNPsites = halfSNPSites.Count;

            //produces full SNP sites
            List<SNP> finalFullSites = new List<SNP>();
            foreach (SNPSite halfSite in halfSNPSites)
            {
                SNPSite sub = halfSite.GetSubset(true, true, true, true, true, true, true, minDistanceFromEnd);

                Dictionary<char, List<SNP>> alleles = sub.Alleles;
                bool valid = false;
                // A half site survives if any one allele in the subset has at least
                // minAlleleFrequencyCount SNPs; the percentage threshold is not applied at this
                // stage.
                foreach (List<SNP> frequency in alleles.Values)
                {
                    if (frequency.Count >= minAlleleFrequencyCount)
                    {
                        valid = true;
                    }
                }
                if (valid)
                {
                    // Only the subset's valid SNPs move on, and they alone define the sites
                    // searched in the second pass.
                    finalFullSites.AddRange(sub.SNPs_Valid);
                }

            }
            Dictionary<string, List<SNPSite>> sites = SNPUtility.GetSNPSiteDictionary_DatabaseName(finalFullSites);
            foreach (KeyValuePair<string, List<SNPSite>> site in sites)
            {
                // Sums the site counts across every database name, giving the number of distinct
                // full sites that the second pass looks for.
                countInitialFullSNPSites += site.Value.Count;
            }

            ISNPExtractor fullSitesExtractor;
            if (considerIndel) fullSitesExtractor = new FullSNPExtractorSite_Indel(sites);
            else fullSitesExtractor = new FullSNPExtractorSite(sites);

            List<SNP> actualSNPs = new List<SNP>();
            foreach (IPairwiseNucleotideSequenceAlignmentContainer pwaC in pwa)
            {
                // Reassigns the container's extractor, so after construction each container is
                // left holding the full-site extractor.
                pwaC.SNPExtractor = fullSitesExtractor;
                List<SNP> merges = pwaC.GetSNPs();

                foreach (SNP merge in merges)
                {
                    // The quality object is optional; without it the SNPs' AlignmentQualityTokens
                    // are left untouched.
                    if (quality != null)
                        merge.AlignmentQualityTokens = quality.GetLowQualityToken(merge, pwaC);
                }
                actualSNPs.AddRange(merges);
            }
            countInitialFullSNPs = actualSNPs.Count;
            List<SNPSite> finalFullSNPSites = SNPUtility.GetSNPSites(actualSNPs);

            toRet = new List<SNP>();
            foreach (SNPSite finalSNPSite in finalFullSNPSites)
            {
                SNPSite sub = finalSNPSite.GetSubset(true, true, true, true, true, true, considerIndel, 0);
                Dictionary<char, List<SNP>> alleles = sub.Alleles;
                int i = 0;
                foreach (List<SNP> frequency in alleles.Values)
                {
                    // The allele count comes from the subset, but the denominator is the whole
                    // site, valid and invalid SNPs alike; for example, 3 matching SNPs at a site
                    // of 12 gives 25 percent.
                    float freq_Percent = ((float)frequency.Count * 100) / (float)finalSNPSite.Count_ValidAndInvalid;
                    if (frequency.Count >= minAlleleFrequencyCount && freq_Percent >= minAlleleFrequencyPercent)
                    {
                        i++;
                    }
                }
                // A site is kept when the number of alleles passing both thresholds lies between
                // minAlleles and maxAlleles inclusive and its total SNP count meets minCoverage;
                // with min 2, max 2 and minCoverage 10, a site with two qualifying alleles and 12
                // SNPs passes.
                if (i >= minAlleles && i <= maxAlleles && finalSNPSite.Count_ValidAndInvalid >= minCoverage)
                {
                    // Both valid and invalid SNPs of a kept site are returned, so
                    // Count_FinalFullSNPs includes the invalid ones.
                    toRet.AddRange(finalSNPSite.SNPs_Valid);
                    toRet.AddRange(finalSNPSite.SNPs_Invalid);
                    countEndFullSNPSites++;
                }
            }
            countEndFullSNPs = toRet.Count;
        }

        public List<SNP> GetSNPs
        {
            get
            {
                return toRet;
            }
        }
        public int Count_HalfSNPs { get { return countHalfSNPs; } }
        public int Count_HalfSNPSites { get { return countHalfSNPsites; } }
        public int Count_InitialFullSNPs { get { return countInitialFullSNPs; } }
        public int Count_InitialFullSNPSites { get { return countInitialFullSNPSites; } }
        public int Count_FinalFullSNPs { get { return countEndFullSNPs; } }
        public int Count_FinalFullSNPSites { get { return countEndFullSNPSites; } }
        public int Count_AlignmentLength { get { return countAlignmentLength; } }
    }
}
