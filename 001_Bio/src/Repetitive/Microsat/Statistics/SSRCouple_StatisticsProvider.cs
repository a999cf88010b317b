/*
 * Groups SSR couples into per-motif-association statistics objects. GetMotifAssociationStatistics
 * switches every couple to the requested association type, puts couples whose standardized motif
 * strings are equal into one SSRStatisticMotifAssociation, and returns the groups sorted by couple
 * count, largest first. Every group shares this provider's nucleotide totals. The couples are the
 * same objects held in the list, so they stay switched to that type after the call.
 */
using System;
using System.Collections.Generic;
using Bio.Seq;

namespace Bio.Repetitive.Microsat.Statistics
{
    public class SSRCouple_StatisticsProvider
    {
        private List<SSRCouple> couples;
        /// <summary>
        /// Left as the default struct when the one-argument constructor is used, and handed
        /// unchanged to every group.
        /// </summary>
        private OverallInfo nucleotideInfo;
        
        public SSRCouple_StatisticsProvider(List<SSRCouple> couples, OverallInfo nucleotideInfo)
            : this(couples)
        {
            this.nucleotideInfo = nucleotideInfo;
        }

        public SSRCouple_StatisticsProvider(List<SSRCouple> couples)
        {
            this.couples = couples;
        }
        
        /// <summary>
        /// Gets the motifassociations
        /// </summary>
        public List<SSRCouple> Couples
        {
            get { return this.couples; }
        }

        public List<SSRStatisticMotifAssociation> GetMotifAssociationStatistics(MotifAssociationType associationType)
        {
            
            List<SSRStatisticMotifAssociation> retList = new List<SSRStatisticMotifAssociation>();

            foreach (SSRCouple couple in this.couples)
            {
                // The group key read below through Motif_ActiveStandardization depends on this
                // degree, so it must be set before the search.
                if ((!couple.ActiveStandardizationDegree.HasValue) || 
                    (couple.ActiveStandardizationDegree.Value != associationType))
                    couple.ActiveStandardizationDegree = associationType;

                bool hasCouple = false;
                // Linear search over the groups built so far; string == compares content, so
                // couples with equal motif text land in the same group.
                foreach (SSRStatisticMotifAssociation statisticAssociation in retList)
                {
                    if (statisticAssociation.MotifAssociation == couple.Motif_ActiveStandardization)
                    {
                        statisticAssociation.Add(couple);
                        hasCouple = true;
                    }
                }
                if (!hasCouple)
                {
                    SSRStatisticMotifAssociation statisticAssociation = new SSRStatisticMotifAssociation(associationType,this.nucleotideInfo);
                    statisticAssociation.Add(couple);
                    retList.Add(statisticAssociation);
                }
                
                
            }
            // Orders the groups by count, largest first.
            SSRStatisticMotifAssociation.SSRStatisticMotifAssociationSort sortComp = new SSRStatisticMotifAssociation.SSRStatisticMotifAssociationSort();
            retList.Sort(sortComp);
            return retList;
        }
    }
}
