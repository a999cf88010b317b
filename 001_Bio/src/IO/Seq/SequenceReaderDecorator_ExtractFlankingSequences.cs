/*
 * Configures a decorator that pairs an inner reader with positionables whose flanking regions are
 * to be taken from its sequences. The positionables are grouped by ParentName into toFlank when
 * the decorator is built. The decorator records one of two modes: separate upstream and downstream
 * lengths, or one total flank length. Unlike the other decorators, SequencePrototype does not
 * forward to the inner reader; it keeps its own template, which starts as the medium sequence type
 * from SequenceFactory.
 */
using System;
using System.Collections.Generic;

namespace Bio.IO.Seq
{
    /// <summary>
    /// extracts the flanking sequences of the given positionables
    /// </summary>
    /// <typeparam name="TSimpleSequence"></typeparam>
    public partial class SequenceReaderDecorator_ExtractFlankingSequences<TSimpleSequence> : ISequenceReader<TSimpleSequence>
        where TSimpleSequence : Bio.Seq.ISimpleSequence, Bio.Seq.IPositionable, IFastaFileReadable<TSimpleSequence>, new()
    {
        #region members
        private ISequenceReader<TSimpleSequence> reader;
        /// <summary>
        /// True when built with flankUpstream and flankDownstream. False when built with
        /// totalFlankLength, in which case the two separate lengths stay 0.
        /// </summary>
        private bool individualFlankMode;
        private int flankUpstream;
        private int flankDownstream;
        private int totalFlankLength;
        /// <summary>
        /// Set only by the constructors that take addToID; otherwise null.
        /// </summary>
        private string addToName;
        private Dictionary<string, List<Bio.Seq.IPositionable>> toFlank;
        private TSimpleSequence templateSimpleSequence = new TSimpleSequence();
        private Bio.Seq.ISequence template;
        #endregion

        #region constructors
        public SequenceReaderDecorator_ExtractFlankingSequences(ISequenceReader<TSimpleSequence> reader, List<Bio.Seq.IPositionable> extractFrom,
            int flankUpstream, int flankDownstream)
        {
            this.individualFlankMode = true;
            this.reader = reader;
            // The list is grouped once, here. Later changes to the list aren't seen, though the
            // positionable objects themselves are shared.
            this.toFlank = GroupPositionablesWithEqualParent(extractFrom);
            this.flankDownstream = flankDownstream;
            this.flankUpstream = flankUpstream;
            this.template = Bio.Seq.SequenceFactory.GetMediumSequence();
        }
        public SequenceReaderDecorator_ExtractFlankingSequences(ISequenceReader<TSimpleSequence> reader, List<Bio.Seq.IPositionable> extractFrom, int totalFlankLength)
        {
            this.individualFlankMode = false;
            this.totalFlankLength = totalFlankLength;
            this.reader = reader;
            this.toFlank = GroupPositionablesWithEqualParent(extractFrom);
            this.template = Bio.Seq.SequenceFactory.GetMediumSequence();
        }

        public SequenceReaderDecorator_ExtractFlankingSequences(ISequenceReader<TSimpleSequence> reader, List<Bio.Seq.IPositionable> extractFrom, string addToID,
            int flankUpstream, int flankDownstream) : this(reader, extractFrom, flankUpstream, flankDownstream)
        {
            this.addToName = addToID;
        }
        public SequenceReaderDecorator_ExtractFlankingSequences(ISequenceReader<TSimpleSequence> reader, List<Bio.Seq.IPositionable> extractFrom, string addToID,
            int totalFlankLength) : this(reader, extractFrom, totalFlankLength)
        {
            this.addToName = addToID;
        }
        #endregion constructors

        #region IDisposable Members
        /// <summary>
        /// Closes the inner reader.
        /// </summary>
        public void Close()
        {
            this.reader.Close();
        }

        #endregion

        #region ISimpleSequenceReader Members

        /// <summary>
        /// Kept here rather than passed to the inner reader; the setter replaces the medium
        /// sequence set by the constructors.
        /// </summary>
        public Bio.Seq.ISequence SequencePrototype
        {
            get
            {
                return this.template;
            }
            set
            {
                this.template = value;
            }
        }

        #endregion

        #region Functions
        /// <summary>
        /// groups the positionables with the same parent name together
        /// </summary>
        /// <param name="positionables"></param>
        /// <returns>Dictionary where the key is parent;value is positionables with that parent</returns>
        public static Dictionary<string, List<Bio.Seq.IPositionable>> GroupPositionablesWithEqualParent(List<Bio.Seq.IPositionable> positionables)
        {
            // Example: positionables with parents chr1, chr2, chr1 give {chr1: [first, third],
            // chr2: [second]}, and order within a group follows the input. An empty list gives an
            // empty dictionary, and a null ParentName makes the dictionary throw
            // ArgumentNullException.
            Dictionary<string, List<Bio.Seq.IPositionable>> toReturn = new Dictionary<string, List<Bio.Seq.IPositionable>>();
            foreach (Bio.Seq.IPositionable pos in positionables)
            {
                if (toReturn.ContainsKey(pos.ParentName))
                {
                    toReturn[pos.ParentName].Add(pos);
                }
                else
                {
                    List<Bio.Seq.IPositionable> posList = new List<Bio.Seq.IPositionable>();
                    posList.Add(pos);
                    toReturn.Add(pos.ParentName, posList);
                }
            }
            return toReturn;
        }
        #endregion functions
    }
}
