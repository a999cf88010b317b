/*
 * Adds SSR-specific figures on top of the generic sequence statistic: an abstract Motif that
 * subclasses use to name their group, the group's motif length and the average mismatch count.
 * Both figures are computed on first read and then cached, so they reflect the SSR list as it was
 * at that moment.
 */
using System;
using System.Collections.Generic;
using Bio.Seq.Statistics;
using Bio.Seq;


namespace Bio.Repetitive.Microsat.Statistics
{
    public abstract class SSRStatistic_Base : NucleotideSequenceStatistic<SSR>
    {
        #region members

        private int? totalMismatches = null;
        private int? motifLength = null;
        #endregion members



        #region constructors
        public SSRStatistic_Base() : base() { }

        public SSRStatistic_Base(List<SSR> ssrs)
            : base(ssrs)
        {

        }

        public SSRStatistic_Base(List<SSR> ssrs, NucSeqInfo nucSeqInfo)
            : base(ssrs, nucSeqInfo)
        {
        }

        /// <summary>
        /// Turns optional overall totals into a NucSeqInfo with an empty name; null leaves
        /// NucSeqInfo unassigned here.
        /// </summary>
        public SSRStatistic_Base(List<SSR> ssrs, Nullable<OverallInfo> overallInfo)
            :base(ssrs)
        {
            if (overallInfo.HasValue)
            {
                NucSeqInfo seqInfo = new NucSeqInfo("");
                seqInfo.Length = overallInfo.Value.nucleotideCount;
                seqInfo.SequenceCount= overallInfo.Value.fileCount;
                base.NucSeqInfo = seqInfo;
            }
            
        }
        #endregion constructors

        #region properties

        /// <summary>
        /// Gets the motif, overwritten by child classes
        /// </summary>
        public abstract string Motif
        {
            get;
        }


        public int MotifLength
        {
            get 
            {
                // A missing or empty list gives 0 without caching, so a later read after SSRs are
                // present still computes the length.
                if((base.NucleotideSequences == null) || (base.NucleotideSequences.Count < 1))
                return 0;

                if (!this.motifLength.HasValue)
                    this.motifLength = base.NucleotideSequences[0].MotifLength;

                return this.motifLength.Value;
            }
        }

        public double AverageMismatches
        {
            get 
            {
                if (!totalMismatches.HasValue)
                {
                    totalMismatches = 0;
                    for (int i = 0; i < this.NucleotideSequences.Count; i++)
                    {
                        totalMismatches += NucleotideSequences[i].Mismatches;
                    }
                }
                // Mean mismatches per SSR, e.g. 6 mismatches over 4 SSRs give 1.5.
                return (double)totalMismatches.Value/(double)this.Count;
           
            }
        }

        #endregion properties
    }
}
