/*
 * Reads per-base quality values for a SNP's query position from a quality sequence, either at the
 * site or averaged over a neighbourhood. Both methods require the quality sequence to carry the
 * SNP's query name. They convert the 1-based query basis to a 0-based index, counted from the end
 * for minus-strand SNPs. A positive insertion shift is treated as lying between two positions.
 */
using Bio.Seq;

namespace Bio.SNP
{
    public class SNPSequenceQualityAssessment : ISNPSequenceQualityAssessment
    {
        /// <summary>
        /// Number of positions in the neighbourhood window; at least 3 through the checking
        /// constructor, and 5 by default.
        /// </summary>
        private int snpNeighborhood;

        public SNPSequenceQualityAssessment(int snpNeighborhood)
        {
            if (snpNeighborhood < 3)
            {
                throw new System.IO.InvalidDataException("SNP neighborhood must be at least 3 bp");
            }
            this.snpNeighborhood = snpNeighborhood;
        }

        public SNPSequenceQualityAssessment()
        {
            snpNeighborhood = 5;
        }

        public int GetQualityAtSite(SNP snp, QualitySequence qs)
        {
            if (snp.QueryParent != qs.Name)
            {
                throw new System.IO.InvalidDataException("Parent sequences of the SNP and of the alignment have to be identical");
            }
            int length = (int)qs.Length;
            int pos;
            int quality = 0;

            // On the plus strand basis 1 maps to index 0. On the minus strand the index is counted
            // from the end, so basis 1 in a 100-long read maps to index 99.
            if (snp.PlusPlusStrand)
            {
                pos = snp.SiteBasis_Query - 1;
                quality = qs.Sequence[pos];
                // An insertion lies between this position and the next one in read order, so the
                // two values are averaged with integer division: 30 and 21 give 25.
                if (snp.SiteIndelShift_Query > 0 && pos + 1 < qs.Length)
                {
                    quality += qs.Sequence[pos + 1];
                    quality /= 2;
                }
            }
            else
            {
                pos = length - snp.SiteBasis_Query;
                quality = qs.Sequence[pos];
                if (snp.SiteIndelShift_Query > 0 && pos - 1 >= 0)
                {
                    quality += qs.Sequence[pos - 1];
                    quality /= 2;
                }
            }
            return quality;
        }

        public int GetQualityAtNeighborhood(SNP snp, QualitySequence qs)
        {
            if (snp.QueryParent != qs.Name)
            {
                throw new System.IO.InvalidDataException("Parent sequences of the SNP and of the alignment have to be identical");
            }
            ISequence sequence = qs.Sequence;
            int length = sequence.Length;
            int pos;

            if (snp.PlusPlusStrand)
            {
                pos = snp.SiteBasis_Query - 1;
            }
            else
            {
                pos = length - snp.SiteBasis_Query;
            }
            int steps;
            int stepsLeft = 0;
            int stepsRight = 0;

            // Without a shift the window has snpNeighborhood positions and the site itself is left
            // out of the mean: with 5, indices pos-2 to pos+2 minus pos, so 4 values.
            if (snp.SiteIndelShift_Query == 0)
            {
                steps = snpNeighborhood;
                stepsLeft = steps / 2;
                stepsRight = steps - stepsLeft;
            }
            else
            {
                // With a shift the window is one position shorter and includes pos, placed around
                // the insertion: with 5 on the plus strand it covers pos-1 to pos+2, and on the
                // minus strand pos-2 to pos+1.
                steps = snpNeighborhood - 1;
                if (snp.PlusPlusStrand)
                {
                    stepsLeft = steps / 2 - 1;
                    stepsRight = steps - stepsLeft;
                }
                else
                {
                    stepsLeft = steps / 2;
                    stepsRight = steps - stepsLeft;
                }
            }


            // Clipped at the sequence ends, which can reduce how many values are averaged.
            int start = pos - stepsLeft;
            if (start < 0)
            {
                start = 0;
            }
            int end = pos + stepsRight - 1;
            if (end > sequence.Length - 1)
            {
                end = sequence.Length - 1;
            }

            int qual = 0;
            int sites = 0;
            for (int i = start; i <= end; i++)
            {
                if (i != pos || snp.SiteIndelShift_Query > 0)
                {
                    qual += sequence[i];
                    sites++;
                }
            }
            // Integer mean of the included values.
            return qual / sites;

        }
    }
}
