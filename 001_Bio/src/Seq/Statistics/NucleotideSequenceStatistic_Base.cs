/*
 * Collects a list of nucleotide sequences and derives summary statistics from it: total and
 * average length, population and sample standard deviation of length, and GC fraction. With an
 * optional INucSeqInfo it also gives sequences per million characters and related ratios. Most
 * values are computed on first read and cached in nullable fields, where null means not yet
 * computed. Add, the indexer setter, and the NucleotideSequences and NucSeqInfo setters clear
 * every cache through CollectionChanged_ResetCalculatedValues. Changes made directly to the held
 * list, which may be the caller's own list passed to a constructor, do not clear them.
 */
using System;
using System.Collections.Generic;

namespace Bio.Seq.Statistics
{
    /// <summary>This is a .NET 2.0 class for nucleotides sequence statistics. INucSeqInfo is to use primary to access this method, than TNucleotideSequence.</summary>
    public abstract class NucleotideSequenceStatistic_Base<TNucleotideSequence> where TNucleotideSequence : INucleotideSequence
    {
        #region Constructors and Variables
        /// <summary>
        /// May stay null, in which case the density and per-count properties return null instead of
        /// throwing.
        /// </summary>
        protected INucSeqInfo nucSeqInfo;
        /// <summary>
        /// Starts as an empty list so instances built without a list can still Add; the list
        /// constructors replace it with the caller's list object.
        /// </summary>
        protected List<TNucleotideSequence> nucleotides = new List<TNucleotideSequence>();

        /// <summary>
        /// Protected so subclasses share the cached total; null means it must be recomputed.
        /// </summary>
        protected long? totalLength = null;         //total length of all nucleotides

        //double
        private double? averageLength = null;      //average of the length of nucleotides

        private double? averageLengthStandardDeviationVariable = null;      //standard deviation of the length of nucleotides
        private double? averageLengthStandardDeviationSample = null;      //standard deviation of the length of nucleotides (sample)

        /// <summary>
        /// Cache fields for the GC and density properties, each null until first computed.
        /// </summary>
        private double? averageGC = null;
        private double? densityAllNucleotides = null;
        private double? densityWithoutN = null;
        private double? densityATUCG = null;
        #endregion
        
        #region Constructors
        public NucleotideSequenceStatistic_Base(INucSeqInfo nucSeqInfo)
        {
            this.nucSeqInfo = nucSeqInfo;
        }

        public NucleotideSequenceStatistic_Base(List<TNucleotideSequence> toInvestigate)
        {
            // Keeps the caller's list object itself, so later changes the caller makes to that
            // list show up here.
            this.nucleotides = toInvestigate;
        }
        public NucleotideSequenceStatistic_Base(List<TNucleotideSequence> toInvestigate, INucSeqInfo nucSeqInfo)
            : this(toInvestigate)
        {
            this.nucSeqInfo = nucSeqInfo;
        }

        public NucleotideSequenceStatistic_Base()
        {
        }
        #endregion

        #region Interaction with nucleotide sequences
        public void Add(TNucleotideSequence sequence)
        {
            nucleotides.Add(sequence);
            CollectionChanged_ResetCalculatedValues();
        }

        public void Add(List<TNucleotideSequence> sequences)
        {
            nucleotides.AddRange(sequences);
            CollectionChanged_ResetCalculatedValues();
        }

        /// <summary>
        /// Sets all eight cache fields back to null, so the next read of each property recomputes
        /// it from the current list and nucSeqInfo. Subclasses that change nucleotides directly
        /// must call this.
        /// </summary>
        protected void CollectionChanged_ResetCalculatedValues()
        {
            totalLength = null;
            averageLength = null;
            averageGC = null;
            averageLengthStandardDeviationVariable = null;
            averageLengthStandardDeviationSample = null;
            this.densityAllNucleotides = null;
            this.densityWithoutN = null;
            this.densityATUCG = null;
        }

        #endregion

        #region public interaction properties
        public INucSeqInfo NucSeqInfo
        {
            get { return nucSeqInfo; }
            // Replacing the info also clears the length-based caches, although only the density
            // properties read nucSeqInfo.
            set { nucSeqInfo  = value; CollectionChanged_ResetCalculatedValues(); }
        }

        /// <summary>
        /// Sum of all sequence lengths, computed once and cached until the collection changes. The
        /// sum is held in a long, so large genomes do not overflow it.
        /// </summary>
        public long TotalLengthOfAllNucleotides 
        { 
            get 
            {
                if(totalLength == null)
                {
                    totalLength = 0;
                    foreach (TNucleotideSequence seq in nucleotides)
                    {
                        // Each sequence's Length is widened into the long sum.
                        totalLength += seq.Length;
                    }
                }
                return (long)totalLength;
            }
        }

        public List<TNucleotideSequence> NucleotideSequences
        {
            get
            { return nucleotides; }
            set
            {
                nucleotides = value;
                CollectionChanged_ResetCalculatedValues();
            }
        }

        /// <summary>Average GC content </summary>
        public double? AverageGC_Content
        {
            get
            {
                // Returns null when there is nothing to divide by: either no sequences or only
                // empty ones.
                if (TotalLengthOfAllNucleotides == 0)
                {
                    return null;
                }
                if (averageGC == null)
                {
                    int counter_CG = 0;
                    foreach (TNucleotideSequence seq in nucleotides)
                    {
                        counter_CG += seq.Count_CG;
                    }
                    // The result is a fraction, not a percentage: lengths 100 and 300 with
                    // Count_CG of 40 and 160 give 200 / 400 = 0.5.
                    this.averageGC = (double)counter_CG / (double)TotalLengthOfAllNucleotides;
                }
                return averageGC;
            }
        }

        public TNucleotideSequence this[int index]
        {
            get
            {
                return nucleotides[index];
            }
            set
            {
                // Replacing an item can change every statistic, so all caches are cleared.
                nucleotides[index] = value;
                CollectionChanged_ResetCalculatedValues();
            }
        }

        /// <summary>Average length of sequeces </summary>
        public double? AverageLength
        {
            get
            {
                if (nucleotides.Count == 0)
                {
                    return null;
                }
                if (averageLength == null)
                {
                    // Example: lengths 100 and 300 give 400 / 2 = 200.
                    this.averageLength = (double)TotalLengthOfAllNucleotides / (double)nucleotides.Count;
                }
                return averageLength;
            }
        }
        /// <summary>StandardDeviation for average length of sequeces - the random variable</summary>
        public double? StdDev_Length_RandomVariable
        {
            get
            {
                // Reading AverageLength here also fills the averageLength field that the loop
                // casts to double, so this check has to come before the loop.
                if (AverageLength == null)
                {
                    return null;
                }
                else if (averageLengthStandardDeviationVariable == null)
                {
                    double counter_Sum = 0;
                    foreach (TNucleotideSequence seq in nucleotides)
                    {
                        counter_Sum += Math.Pow((seq.Length - (double)averageLength),2);
                    }
                    // Divides by Count. Lengths 100 and 300 around a mean of 200 give squared
                    // deviations summing to 20000, then 20000 / 2 = 10000 and a result of 100.
                    this.averageLengthStandardDeviationVariable = Math.Sqrt(counter_Sum / (double)Count);
                }
                return averageLengthStandardDeviationVariable;
            }
        }
        /// <summary>StandardDeviation for average length of sequeces - for a sample, of population</summary>
        public double? StdDev_Length_SampleOfPopulation
        {
            get
            {
                if (AverageLength == null)
                {
                    return null;
                }
                else if (averageLengthStandardDeviationSample == null)
                {
                    double counter_Sum = 0;
                    foreach (TNucleotideSequence seq in nucleotides)
                    {
                        counter_Sum += Math.Pow((seq.Length - (double)averageLength), 2);
                    }
                    // Divides by Count minus 1, so the same lengths give the square root of 20000
                    // / 1, about 141.42. With a single sequence the divisor is 0, and the double
                    // division caches NaN.
                    this.averageLengthStandardDeviationSample = Math.Sqrt(counter_Sum / ((double)Count - 1));
                }
                return averageLengthStandardDeviationSample;
            }
        }

        public int Count
        {
            get
            {
                return nucleotides.Count;
            }
        }

        public double? DensityAllNucleotides
        {
            get
            {
                if (nucSeqInfo == null || nucSeqInfo.Length == 0)
                {
                    return null;
                }
                else if (densityAllNucleotides == null)
                {
                    // Equals the sequence count times one million divided by nucSeqInfo.Length,
                    // that is, sequences per million characters. Example: 4 sequences over a
                    // Length of 2,000,000 give 1000000 / 500000 = 2. With no sequences the inner
                    // division is positive infinity, and the result is 0.
                    this.densityAllNucleotides = 1000000 / ((double)nucSeqInfo.Length / (double)nucleotides.Count);
                }
                return densityAllNucleotides;
            }
        }

        public double? DensityWithoutN
        {
            get
            {
                if (nucSeqInfo == null || nucSeqInfo.Count_AllChar == 0)
                {
                    return null;
                }
                else if (densityWithoutN == null)
                {
                    // Same scale, but N characters are subtracted from the character total before
                    // dividing.
                    this.densityWithoutN = 1000000 / ((double)(nucSeqInfo.Count_AllChar - nucSeqInfo.Count_N) / (double)nucleotides.Count);
                }
                return densityWithoutN;
            }
        }

        public double? DensityATUCG
        {
            get
            {
                if (nucSeqInfo == null || nucSeqInfo.Count_ATUCG == 0)
                {
                    return null;
                }
                else if (densityATUCG == null)
                {
                    // Same scale, counting only the ATUCG characters reported by nucSeqInfo.
                    this.densityATUCG = 1000000 / ((double)nucSeqInfo.Count_ATUCG / (double)nucleotides.Count);
                }
                return densityATUCG;
            }
        }

        /// <summary>nucleotides per set </summary>
        public double? NucleotidesPerCount
        {
            get
            {
                if (nucSeqInfo == null || nucSeqInfo.Length == 0)
                {
                    return null;
                }

                // Not cached, so it always reflects the current list. It is the inverse of
                // DensityAllNucleotides up to the factor of one million: 2,000,000 / 4 = 500000.
                // An empty list yields positive infinity.
                return (double)nucSeqInfo.Length / (double)nucleotides.Count;
            }
        }

        public double? FilesPerCount
        {
            get
            {
                if(nucleotides.Count == 0 || nucSeqInfo == null)
                {
                    return null;
                }

                // Not cached. Example: a SequenceCount of 10 against 4 held sequences gives 2.5.
                return (double)this.nucSeqInfo.SequenceCount / (double)nucleotides.Count;
            }
        }
        #endregion
    }
}
