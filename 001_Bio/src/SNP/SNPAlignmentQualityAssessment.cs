/*
 * Scores how poorly the alignment around a SNP is resolved. It counts the columns, in a window
 * centred on the SNP's column, where the database or query character fails a validator; the
 * default validator is ATCG, so gaps and other symbols count. GetLowQualityToken checks that the
 * SNP and the container name the same sequences. It then asks the container for the alignment
 * covering the SNP's database basis, maps the basis and shift to an alignment column, and counts
 * over the window.
 */
using System;
using Bio.Alignment.Pairwise;
using Bio.Seq;

namespace Bio.SNP
{
    public class SNPAlignmentQualityAssessment : ISNPQualityAlignment
    {
        private int slidingWindowSize;

        /// <summary>
        /// Replaced when a validator is passed to the constructor.
        /// </summary>
        private ISequenceValidator val = new DNASequenceValidator_ATCG();

        public SNPAlignmentQualityAssessment(int slidingWindowSize)
        {
            this.slidingWindowSize = slidingWindowSize;
        }

        public SNPAlignmentQualityAssessment(int slidingWindowSize, ISequenceValidator validator)
        {
            this.slidingWindowSize = slidingWindowSize;
            val = validator;
        }

        public int GetLowQualityToken(SNP snp, IPairwiseNucleotideSequenceAlignmentContainer ipwa)
        {
            if (snp.DatabaseParent != ipwa.DatabaseParent ||
                snp.QueryParent != ipwa.QueryParent)
            {
                throw new System.IO.InvalidDataException("Parent sequences of the SNP and of the alignment have to be identical");
            }

            // Throws if no alignment in the container covers the basis.
            PairwiseNucleotideSequenceAlignment pw = ipwa.GetAlignmentCoveringDatabasePosition(snp.SiteBasis_Database);
            if (pw == null)
            {
                throw new Exception("Could not find SNP position");
            }
            ISequence dbSequence = pw.Alignment.DatabaseSequence;
            ISequence qSequence = pw.Alignment.QuerySequence;
            int db = -1, snpDbPos = 0;
            int counterBasesDatabaseSinceQuery = 0;
            bool snpSiteFound = false;
            // Database bases advance db until the basis is reached; after that, gap columns raise
            // the shift count until it equals the SNP's shift. If the next database base comes
            // first, the last gap column (i - 1) is used. If the site is never found, column 0 is
            // used.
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

            // Window of slidingWindowSize columns, clipped at the alignment ends: size 5 gives
            // columns pos-2 to pos+2, and size 4 gives pos-2 to pos+1.
            int stepsLeft = slidingWindowSize / 2;
            int stepsRight = slidingWindowSize - stepsLeft;
            int start = snpDbPos - stepsLeft;
            if (start < 0)
            {
                start = 0;
            }
            int end = snpDbPos + stepsRight - 1;
            if (end > dbSequence.Length - 1)
            {
                end = dbSequence.Length - 1;
            }

            int invalidCount = 0;
            for (int i = start; i <= end; i++)
            {
                if (!val.IsValid(dbSequence[i]) || !val.IsValid(qSequence[i]))
                {
                    invalidCount++;
                }
            }
            return invalidCount;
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
