/*
 * Models a chromosome split into bins, where each bin holds the positionables it covers and all
 * bins share one parent statistic. The statistic's constructor sorts the bins and the
 * positionables by parent name and then start, and takes its chromosome name and length from the
 * positionables. It then points every bin back at itself. A bin covers the inclusive range start
 * to start + length - 1 and takes its parent name either from a string or from the statistic it is
 * built with.
 */
using System;
using System.Collections.Generic;

using Bio.Protein.Statistics;

namespace Bio.Seq.Statistics
{
    public class ChromosomeDistributionStatistic<TPositionable> : PositionableStatistic_Base<TPositionable>,
        IPositionable, ILength
        where TPositionable : IPositionable
    {
        private INucleotideSequence nucleotideSequence;
        private List<ChromosomeBin<TPositionable>> bins;
        private int? startPosition = null;
        private int? endPosition = null;
        private bool? isRoot = null;
     
        public ChromosomeDistributionStatistic(List<ChromosomeBin<TPositionable>> bins,
            List<TPositionable> allPositionables)
            : base(allPositionables)
        {
            this.bins = bins;
            // List.Sort works in place and bins is kept by reference, so the caller's list is
            // reordered too. Afterwards the indexer walks the bins in parent-name, then start
            // order.
            bins.Sort(
                new PositionableUtility.Sort_IPositionable<ChromosomeBin<TPositionable>>
                (PositionableUtility.Sort_IPositionable<ChromosomeBin<TPositionable>>.PositionableSortMode.ParentName_StartPosition_Ascending));

            // allPositionables is also reordered in place, so the first element used below has the
            // lowest parent name and start.
            allPositionables.Sort(
                new PositionableUtility.Sort_IPositionable<TPositionable>
                (PositionableUtility.Sort_IPositionable<TPositionable>.PositionableSortMode.ParentName_StartPosition_Ascending));
            if (allPositionables.Count > 0)
            {
                // The chromosome name is the ParentName of the first sorted positionable. With an
                // empty list this block is skipped, and neither name nor length is set here.
                NucSeqInfo = new NucSeqInfo((allPositionables.Count > 0 ? allPositionables[0].ParentName : ""));
                // The chromosome length is the furthest End of all positionables, since one that
                // starts earlier may end later; no End may be null.
                foreach (TPositionable positionable in allPositionables)
                    NucSeqInfo.Length = Math.Max(NucSeqInfo.Length, positionable.End.Value);
            }
            // Runs after NucSeqInfo is set and overwrites every bin's back reference, including
            // one passed to the other ChromosomeBin constructor.
            InitializeAllBins();
        }

        private void InitializeAllBins()
        {
            foreach (ChromosomeBin<TPositionable> bin in bins)
            {
                bin.ChromosomeDistributionStatistic_Reference = this;
            }
        }


        #region Properties
        /// <summary>
        /// Returns the name of the chromosome
        /// </summary>
        public string ChromosomeName
        {
            get
            {
                // When NucSeqInfo is null the getter returns null and the setter drops the value.
                if (NucSeqInfo == null)
                {
                    return null;
                }
                return NucSeqInfo.Name;
            }
            set
            {
                if (NucSeqInfo != null)
                {
                    NucSeqInfo.Name = value;
                }
            }
        }

        /// <summary>
        /// Returns the original sequence, if it was set
        /// </summary>
        public INucleotideSequence NucleotideSequence
        {
            get
            {
                return nucleotideSequence;
            }
            set
            {
                // A value whose Sequence is empty is ignored and the previous sequence is kept. A
                // null value throws when Sequence is read.
                if (value.Sequence.Length > 0)
                {
                    nucleotideSequence = value;
                }
            }
        }

        public ChromosomeBin<TPositionable> this[int index]
        {
            get
            {
                return bins[index];
            }
        }

        #region IpositionableImpl
        public long Length
        {
            get
            {
                // Length falls back to 0 when NucSeqInfo is null. Start and End below are plain
                // stored values, null until set, and are not derived from the bins.
                if (NucSeqInfo == null)
                {
                    return 0;
                }
                return NucSeqInfo.Length;
            }
        }
        public int? Start
        {
            get
            {
                return startPosition;
            }
            set
            {
                startPosition = value;
            }
        }
        public int? End
        {
            get
            {
                return endPosition;
            }
            set
            {
                endPosition = value;
            }
        }
        public string ParentName
        {
            get
            {
                // Unlike ChromosomeName and Length, this has no null check, so it throws when
                // NucSeqInfo is null.
                return NucSeqInfo.ParentName;
            }
            set
            {
                NucSeqInfo.ParentName = value;
            }
        }
        public bool? IsRoot
        {
            get
            {
                return isRoot;
            }
            set
            {
                isRoot = value;
            }
        }
        #endregion

        /// <summary>
        /// Returns the number of bins
        /// </summary>
        public int Count
        {
            get
            {
                return bins.Count;
            }
        }
        #endregion
    }
        public class ChromosomeBin<TPositionable> : PositionableStatistic_Base<TPositionable>,
        IPositionable, ILength
        where TPositionable : IPositionable
    {
        private ChromosomeDistributionStatistic<TPositionable> referenceChromosomeStatistic;
        private int? end = null;
        private int? start = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="toInvestigate"></param>
        /// <param name="parentName"></param>
        /// <param name="start"></param>
        /// <param name="length"></param>
        public ChromosomeBin(List<TPositionable> toInvestigate, string parentName, int start, int length)
            : base(toInvestigate)
        {
            NucSeqInfo = new NucSeqInfo("");
            NucSeqInfo.ParentName = parentName;
            NucSeqInfo.Length = length;
            // End is inclusive: start 1001 with length 1000 gives end 2000.
            this.end = start + length - 1;
            this.start = start;
        }

        /// <summary>
        /// Constructor that keeps a reference to the chromosome statistic
        /// </summary>
        public ChromosomeBin(List<TPositionable> toInvestigate,
            ChromosomeDistributionStatistic<TPositionable> referenceChromosomeStatistic, int start, int length)
            : this(toInvestigate, referenceChromosomeStatistic.ParentName, start, length)
        {
            // The chaining call reads the statistic's ParentName before this body runs, so the
            // statistic must already have a NucSeqInfo.
            this.referenceChromosomeStatistic = referenceChromosomeStatistic;
        }

        #region properties
        public ChromosomeDistributionStatistic<TPositionable> ChromosomeDistributionStatistic_Reference
        {
            get
            {
                return referenceChromosomeStatistic;
            }
            set
            {
                referenceChromosomeStatistic = value;
            }
        }
        
        #region IpositionableImpl
        public int? Start
        {
            get
            {
                return start;
            }
            set
            {
                start = value;
            }
        }
        public int? End
        {
            get
            {
                return end;
            }
            set
            {
                end = value;
            }
        }

        /// <summary>
        /// Returns the the middle of the bin, where the bin starts at x and ends at y.
        /// (x+y)/2
        /// </summary>
        public double? PositionMiddle
        {
            get
            {
                if ((start == null) || (end == null))
                {
                    return null;
                }
                // With start 1001 and end 2000 this returns 1500.5. It is null if either bound was
                // set to null through the setters.
                return ((double)end + (double)start) / 2;
            }
        }

        public bool? IsRoot
        {
            get
            {
                // A bin always reports itself as not a root, and the setter discards its value.
                return false;
            }
            set
            {
            }
        }
        public string ParentName
        {
            get
            {
                return NucSeqInfo.ParentName;
            }
            set
            {
                NucSeqInfo.ParentName = value;
            }
        }
        public long Length
        {
            get
            {
                // Stays the length given to the constructor; changing Start or End afterwards does
                // not update it.
                return NucSeqInfo.Length;
            }
        }
        #endregion

        #endregion
    }
}
