/*
 * Adds a flat count of repeated query characters next to the SNP column to the plain
 * sliding-window score. It builds an inner SNPAlignmentQualityAssessment with the same window and
 * validator and locates the SNP's alignment column by database basis and insertion shift. It then
 * scans for runs of equal characters that start up to three columns to the left and right,
 * skipping gaps and counting one per repeat. The returned score is the inner score plus that
 * count.
 */
using System;
using Bio.Alignment.Pairwise;
using Bio.Seq;

namespace Bio.SNP
{
    public class SNPAlignmentQualityAssessment_454_old : ISNPQualityAlignment
    {
        private int slidingWindowSize;
        private SNPAlignmentQualityAssessment qualityAssessment;
        /// <summary>
        /// Reach of the run search on each side; a run that starts inside this reach may extend
        /// past it.
        /// </summary>
        private int immidateNeighborhood = 3;

        public SNPAlignmentQualityAssessment_454_old(int slidingWindowSize)
        {
            this.slidingWindowSize = slidingWindowSize;
            qualityAssessment = new SNPAlignmentQualityAssessment(slidingWindowSize);
        }

        public SNPAlignmentQualityAssessment_454_old(int slidingWindowSize, ISequenceValidator validator)
        {
            this.slidingWindowSize = slidingWindowSize;
            qualityAssessment = new SNPAlignmentQualityAssessment(slidingWindowSize, validator);
        }

        public int GetLowQualityToken(SNP snp, IPairwiseNucleotideSequenceAlignmentContainer ipwa)
        {
            // Throws before the scan if the parent names differ or no alignment covers the site.
            int oldQualityAssessment = qualityAssessment.GetLowQualityToken(snp, ipwa);

            PairwiseNucleotideSequenceAlignment pw = ipwa.GetAlignmentCoveringDatabasePosition(snp.SiteBasis_Database);
            if (pw == null)
            {
                throw new Exception("Could not find SNP position");
            }
            ISequence dbSequence = pw.Alignment.DatabaseSequence;
            ISequence qSequence = pw.Alignment.QuerySequence;
            int db = -1;
            int counterBasesDatabaseSinceQuery = 0;
            int snpDbPos = 0;
            bool snpSiteFound = false;
            // The SNP column is the basis column plus the shift counted in database gaps, or the
            // last gap before the next base if the shift is not reached; it is 0 if the basis
            // never appears.
            for (int i = 0; i < dbSequence.Length; i++)
            {
                if (dbSequence[i] == '-')
                {
                    counterBasesDatabaseSinceQuery++;
                }
                else if (!snpSiteFound)
                {
                    db++;
                    counterBasesDatabaseSinceQuery = 0;
                }
                else
                {
                    snpDbPos = i - 1;
                    break;
                }
                if (pw.StartDatabase + db == snp.SiteBasis_Database)
                {
                    snpSiteFound = true;
                }
                if (snpSiteFound && snp.SiteIndelShift_Database == counterBasesDatabaseSinceQuery)
                {
                    snpDbPos = i;
                    break;
                }
            }

            int neighborPenalty = 0;

            char lastChar;
            // Each non-gap column starts a run that the inner loop extends left over gaps and
            // equal characters; the outer step then continues from just beyond the run. Example:
            // 'T','G','-','G','G' ending at the SNP column scores 2, because the SNP column's own
            // 'G' is not counted.
            for (int j = snpDbPos; j - 1 >= 0 && (snpDbPos - j <= immidateNeighborhood); j--)
            {
                lastChar = qSequence[j];
                if (lastChar == '-')
                {
                    continue;
                }
                for (; j - 1 >= 0 && (qSequence[j - 1] == '-' || qSequence[j - 1] == lastChar); j--)
                {
                    if (qSequence[j - 1] != '-')
                    {
                        neighborPenalty++;
                    }
                }
            }

            // Mirror scan to the right; every repeat adds exactly 1 whatever its character.
            for (int j = snpDbPos; j + 1 <= (qSequence.Length - 1) && (j - snpDbPos <= immidateNeighborhood); j++)
            {
                lastChar = qSequence[j];
                if (lastChar == '-')
                {
                    continue;
                }
                for (; j + 1 <= (qSequence.Length - 1) && (qSequence[j + 1] == '-' || qSequence[j + 1] == lastChar); j++)
                {
                    if (qSequence[j + 1] != '-')
                    {
                        neighborPenalty++;
                    }
                }
            }
            return oldQualityAssessment + neighborPenalty;
        }

        public int SlidingWindowSize
        {
            get
            {
                return slidingWindowSize;
            }
        }
    }
}
