/*
 * Adds to the plain sliding-window score the length of a run of repeated query characters beside
 * the SNP, on a side chosen by strand. Plus-strand SNPs look left of the SNP column and
 * minus-strand SNPs look right. The SNP column is found by database basis alone, so any insertion
 * shift is ignored. The nearest non-gap query character on that side sets the run character. Each
 * further equal character counts one, gaps are skipped, and the first different character ends the
 * count.
 */
using System;
using Bio.Alignment.Pairwise;
using Bio.Seq;

namespace Bio.SNP
{
    public class SNPAlignmentQualityAssessment_454_old2 : ISNPQualityAlignment
    {
        private int slidingWindowSize;
        private SNPAlignmentQualityAssessment qualityAssessment;

        /// <summary>
        /// Checks the run character; when a validator is passed in, it replaces both this check and
        /// the inner assessment's validator.
        /// </summary>
        private ISequenceValidator val = new DNASequenceValidator_ATCG();

        public SNPAlignmentQualityAssessment_454_old2(int slidingWindowSize)
        {
            this.slidingWindowSize = slidingWindowSize;
            qualityAssessment = new SNPAlignmentQualityAssessment(slidingWindowSize);
        }

        public SNPAlignmentQualityAssessment_454_old2(int slidingWindowSize, ISequenceValidator validator)
        {
            this.slidingWindowSize = slidingWindowSize;
            qualityAssessment = new SNPAlignmentQualityAssessment(slidingWindowSize, validator);
            val = validator;
        }

        public int GetLowQualityToken(SNP snp, IPairwiseNucleotideSequenceAlignmentContainer ipwa)
        {
            int oldQualityAssessment = qualityAssessment.GetLowQualityToken(snp, ipwa);

            PairwiseNucleotideSequenceAlignment pw = ipwa.GetAlignmentCoveringDatabasePosition(snp.SiteBasis_Database);
            if (pw == null)
            {
                throw new Exception("Could not find SNP position");
            }
            ISequence dbSequence = pw.Alignment.DatabaseSequence;
            ISequence qSequence = pw.Alignment.QuerySequence;
            int db = -1, snpDbPos = 0;
            // Takes the first column where the database base count reaches the basis. If the basis
            // is absent, column 0 remains.
            for (int i = 0; i < dbSequence.Length; i++)
            {
                if (dbSequence[i] != '-')
                {
                    db++;
                }
                if (pw.StartDatabase + db == snp.SiteBasis_Database)
                {
                    snpDbPos = i;
                    break;
                }
            }

            int penalty = 0;
            char equalChar;
            // Needs at least two columns before the SNP column.
            if (snp.PlusPlusStrand && (snpDbPos - 1) > 0)
            {
                int j = snpDbPos - 1;
                // Skips gaps leftward, stopping at column 0 even if that column is a gap.
                for (; j > 0 && qSequence[j] == '-';j--){}
                equalChar = qSequence[j];
                // A run character that fails the validator, such as a gap left at column 0, adds
                // nothing to the base score.
                if (!val.IsValid(equalChar))
                {
                    return oldQualityAssessment;
                }
                j--;
                // Example: query "GGGT" with the SNP at the T gives run character G at column 2,
                // then +1 each for columns 1 and 0, so the penalty is 2.
                for (; j >= 0; j--)
                {
                    if (qSequence[j] == equalChar)
                    {
                        penalty++;
                    }
                    else if (qSequence[j] != '-' && qSequence[j] != equalChar)
                    {
                        return oldQualityAssessment + penalty;
                    }
                }
            }
            else if(!snp.PlusPlusStrand && (snpDbPos + 1) < qSequence.Length - 1)
            {
                int end = qSequence.Length - 1;
                int j = snpDbPos + 1;
                for (; j < end && qSequence[j] == '-';j++){}
                equalChar = qSequence[j];
                if (!val.IsValid(equalChar))
                {
                    return oldQualityAssessment;
                }
                j++;
                for (; j <= end; j++)
                {
                    if (qSequence[j] == equalChar)
                    {
                        penalty++;
                    }
                    else if (qSequence[j] != '-' && qSequence[j] != equalChar)
                    {
                        return oldQualityAssessment + penalty;
                    }
                }
            }
            return oldQualityAssessment + penalty;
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
