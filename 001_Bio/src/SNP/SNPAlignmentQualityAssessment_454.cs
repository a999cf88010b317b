/*
 * Adds a repeat penalty to the plain sliding-window score. The base score comes from an inner
 * SNPAlignmentQualityAssessment built with the same window and validator. This class then finds
 * the SNP's alignment column the same way and scans query characters starting within three columns
 * on each side for runs of repeated characters. Each repeat adds 3 if it equals the SNP's query
 * character and 1 otherwise. The result is the sum of both scores.
 */
using System;
using Bio.Alignment.Pairwise;
using Bio.Seq;

namespace Bio.SNP
{
    public class SNPAlignmentQualityAssessment_454 : ISNPQualityAlignment
    {
        private int slidingWindowSize;
        private SNPAlignmentQualityAssessment qualityAssessment;
        /// <summary>
        /// Columns scanned on each side of the SNP column for the start of a run.
        /// </summary>
        private int immidateNeighborhood = 3;

        /// <summary>
        /// Weight per repeated character: a repeat of the SNP's own query character counts three
        /// times as much as any other.
        /// </summary>
        private int penaltyNormal = 1;
        private int penaltyEqualCharacter = 3;

        public SNPAlignmentQualityAssessment_454(int slidingWindowSize)
        {
            this.slidingWindowSize = slidingWindowSize;
            qualityAssessment = new SNPAlignmentQualityAssessment(slidingWindowSize);
        }

        public SNPAlignmentQualityAssessment_454(int slidingWindowSize, ISequenceValidator validator)
        {
            this.slidingWindowSize = slidingWindowSize;
            qualityAssessment = new SNPAlignmentQualityAssessment(slidingWindowSize, validator);
        }

        public int GetLowQualityToken(SNP snp, IPairwiseNucleotideSequenceAlignmentContainer ipwa)
        {
            // This call also performs the parent-name check and may throw before any penalty is
            // computed.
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
            // Same column search as in the base assessment; column 0 is used when the site is not
            // found.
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
            // Each non-gap column starts a run. The inner loop walks left over gaps and equal
            // characters, adding a penalty for each non-gap repeat, and the outer loop resumes
            // past the run's end. Only the run's start must lie within three columns. Example:
            // 'C','A','-','A','A' ending at the SNP column, with query char 'A', gives 3 + 3 = 6,
            // because the SNP column's own character is not scored.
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
                        if (qSequence[j - 1] == snp.QueryChar)
                        {
                            neighborPenalty += penaltyEqualCharacter;
                        }
                        else
                        {
                            neighborPenalty += penaltyNormal;
                        }
                    }
                }
            }

            // Rightward mirror of the same scan, stopping at the last column.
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
                        if (qSequence[j + 1] == snp.QueryChar)
                        {
                            neighborPenalty += penaltyEqualCharacter;
                        }
                        else
                        {
                            neighborPenalty += penaltyNormal;
                        }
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
