/*
 * Holds comparers for ordering SibblingSNPs collections.
 */
using System.Collections.Generic;

namespace Bio.SNP
{
    public class SibblingSNPUtility
    {
        /// <summary>
        /// Sorts sibling SNPs by their number of valid SNPs, highest first
        /// </summary>
        public class SortSibblingSNPs_SNPFrequencyAll : IComparer<SibblingSNPs>
        {
            public SortSibblingSNPs_SNPFrequencyAll()
            {
            }

            /// <summary>
            /// Returns 1 when ss1 has fewer valid SNPs, so a sort puts larger counts first. Equal
            /// counts return 0, and List.Sort does not keep the relative order of equal elements.
            /// </summary>
            int IComparer<SibblingSNPs>.Compare(SibblingSNPs ss1, SibblingSNPs ss2)
            {
                if (ss1.Count_SNPs_Valid < ss2.Count_SNPs_Valid)
                {
                    return 1;
                }
                else if (ss1.Count_SNPs_Valid > ss2.Count_SNPs_Valid)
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
}
