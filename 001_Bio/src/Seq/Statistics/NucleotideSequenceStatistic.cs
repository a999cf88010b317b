/*
 * Adds a cached average GC content, taken over a list of nucleotide sequences, to the base
 * positionable statistic.
 */
using System;
using System.Collections.Generic;

namespace Bio.Seq.Statistics
{
    public class NucleotideSequenceStatistic<TNucleotideSequence> :
        PositionableStatistic_Base<TNucleotideSequence>  
        where TNucleotideSequence : INucleotideSequence
    {
        /// <summary>
        /// Caches AverageGC_Content. Because it is public, setting it back to null forces a
        /// recount, and any other value is returned as it stands.
        /// </summary>
        public Double? averagegcContent = null;

        public NucleotideSequenceStatistic(List<TNucleotideSequence> toInvestigate)
            : base(toInvestigate) { }
        public NucleotideSequenceStatistic(List<TNucleotideSequence> toInvestigate, INucSeqInfo nucSeqInfo)
            : base(toInvestigate, nucSeqInfo) { }
        public NucleotideSequenceStatistic() : base() { }

        public double AverageGC_Content
        {
            get
            {
                //calculate only first time we need it then return it
                if (averagegcContent == null)
                {
                    double counter_CG = 0;
                    // With no sequences the fraction is 0 / 0, which gives NaN.
                    averagegcContent = double.NaN;
                    foreach (TNucleotideSequence sequence in NucleotideSequences)
                    {
                        counter_CG += sequence.Count_CG;
                        // Overwritten on each pass, so only the final total counts: Count_CG
                        // values of 30 and 20 over 200 bases give 0.25.
                        averagegcContent = counter_CG / TotalLengthOfAllNucleotides;
                    }
                }
                return averagegcContent.Value;
            }
        }
    }
}
