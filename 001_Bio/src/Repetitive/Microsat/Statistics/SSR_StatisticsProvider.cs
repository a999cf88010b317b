/*
 * Splits a list of SSRs into groups and wraps each group in a statistics object: by standardized
 * motif in GetSSRStatisticMotifInfo, by motif length in GetSSRStatisticMotifLengthInfo. Both
 * methods build the groups through a dictionary in one pass and hand the optional nucleotide
 * totals to every group. Only the length groups are sorted before they are returned.
 */
using System;
using System.Collections.Generic;
using Bio.Seq;

namespace Bio.Repetitive.Microsat.Statistics
{
    /// <summary>
    /// This class determines statistics for listings of <see cref="SSR"/> objects
    /// </summary>
    public class SSR_StatisticsProvider
    {
        #region members
        private List<SSR> totalSSRs;
        /// <summary>
        /// Stays null unless the two-argument constructor is used; the group constructors then skip
        /// building a NucSeqInfo.
        /// </summary>
        private OverallInfo? nucleotideInfo = null;
        #endregion members

        #region construktors

        public SSR_StatisticsProvider(List<SSR> ssrs, OverallInfo nucleotideInfo)
            : this(ssrs)
        {
            this.nucleotideInfo = nucleotideInfo;
        }

        public SSR_StatisticsProvider(List<SSR> ssrs)
        {
            this.totalSSRs = ssrs;
        }
        #endregion construktors

        #region properties
        /// <summary>
        /// Gets the SSRs
        /// </summary>
        public List<SSR> SSRs
        {
            get { return this.totalSSRs; }
        }
        #endregion properties

        #region specific methods
        /// <summary>
        /// Returns groups in dictionary enumeration order, which is not a defined order; callers
        /// that need one can sort with SSRStatisticMotifInfo.SSRStatisticMotifInfoSort.
        /// </summary>
        public List<SSRStatisticMotifInfo> GetSSRStatisticMotifInfo(SSRStandardization_Degree standardization)
        {
            List<SSRStatisticMotifInfo> retList = new List<SSRStatisticMotifInfo>();
            Dictionary<String, List<SSR>> motifTemplateToMotifs = new Dictionary<String, List<SSR>>();

            foreach (SSR ssr in this.totalSSRs)
            {
                // Any degree other than Fully falls back to the partially standardized
                // motif.
                String key = standardization == SSRStandardization_Degree.Fully ?
                    ssr.Motif_FullyStandardized : ssr.Motif_PartiallyStandardized;

                // Each key gets its own list the first time it is seen, and later SSRs with the
                // same key are appended, so every returned group holds at least one SSR.
                if (motifTemplateToMotifs.ContainsKey(key))
                    motifTemplateToMotifs[key].Add(ssr);
                else
                {
                    List<SSR> l = new List<SSR>();
                    l.Add(ssr);
                    motifTemplateToMotifs.Add(key, l);
                }
            }

            foreach (List<SSR> list in motifTemplateToMotifs.Values)
            {
                // The group receives the same degree, so its Motif is read with the rule used for
                // the key here.
                SSRStatisticMotifInfo rel = new SSRStatisticMotifInfo(list, standardization,this.nucleotideInfo);
                retList.Add(rel);
            }

            return retList;
        }

        public List<SSRStatisticMotifLengthInfo> GetSSRStatisticMotifLengthInfo()
        {
            // Capacity 6 matches the mononucleotide to hexanucleotide names; more distinct lengths
            // still fit because the list grows.
            List<SSRStatisticMotifLengthInfo> retList = new List<SSRStatisticMotifLengthInfo>(6);
            Dictionary<int, List<SSR>> motifLengthToMotifs = new Dictionary<int, List<SSR>>();

            foreach (SSR ssr in this.totalSSRs)
            {
                if (motifLengthToMotifs.ContainsKey(ssr.MotifLength))
                    motifLengthToMotifs[ssr.MotifLength].Add(ssr);
                else
                {
                    List<SSR> l = new List<SSR>();
                    l.Add(ssr);
                    motifLengthToMotifs.Add(ssr.MotifLength, l);
                }
            }

            foreach (List<SSR> list in motifLengthToMotifs.Values)
            {
                SSRStatisticMotifLengthInfo rel = new SSRStatisticMotifLengthInfo(list,this.nucleotideInfo);
                retList.Add(rel);
            }

            // Sorts by motif length, shortest first, so mononucleotide groups come before
            // dinucleotide groups and so on.
            SSRStatisticMotifLengthInfo.SSRStatisticMotifLengthInfoSort lengthSort = new SSRStatisticMotifLengthInfo.SSRStatisticMotifLengthInfoSort();
            retList.Sort(lengthSort);
            return retList;
        }



        #endregion
    }
}
