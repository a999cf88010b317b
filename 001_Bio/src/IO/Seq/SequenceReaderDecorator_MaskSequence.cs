/*
 * Wraps an inner reader together with the positions to mask, grouped by parent name, and the mask
 * character, which is 'N' unless given. The grouping reuses the static helper on the flanking
 * decorator. The type argument NucleotideSequence only picks a closed generic type, since the
 * helper does not use it. SequencePrototype and Close go straight to the inner reader.
 */
using System;
using System.Collections.Generic;

namespace Bio.IO.Seq
{
    /// <summary>
    /// Masks the and removes the masked part at the same time
    /// </summary>
    public partial class SequenceReaderDecorator_MaskSequence<TSimpleSequence> : ISequenceReader<TSimpleSequence>
        where TSimpleSequence : Bio.Seq.ISimpleSequence, Bio.Seq.IPositionable, IFastaFileReadable<TSimpleSequence>, new()
    {
        #region members
        private ISequenceReader<TSimpleSequence> reader;
        private TSimpleSequence templateSimpleSequence = new TSimpleSequence();
        private Dictionary<string, List<Bio.Seq.IPositionable>> toMask;
        /// <summary>
        /// 'N' by default; the three-argument constructor replaces it.
        /// </summary>
        private char mask = 'N';
        #endregion

        #region constructors
        public SequenceReaderDecorator_MaskSequence(ISequenceReader<TSimpleSequence> reader, List<Bio.Seq.IPositionable> toMask, char mask)
        {
            this.reader = reader;
            this.toMask = SequenceReaderDecorator_ExtractFlankingSequences<Bio.Seq.NucleotideSequence>.GroupPositionablesWithEqualParent(toMask);
            this.mask = mask;
        }

        public SequenceReaderDecorator_MaskSequence(ISequenceReader<TSimpleSequence> reader, List<Bio.Seq.IPositionable> toMask)
        {
            this.reader = reader;
            this.toMask = SequenceReaderDecorator_ExtractFlankingSequences<Bio.Seq.NucleotideSequence>.GroupPositionablesWithEqualParent(toMask);
        }

        #endregion constructors

        #region ISimpleSequenceReader Members

        public Bio.Seq.ISequence SequencePrototype
        {
            get
            {
                return this.reader.SequencePrototype;
            }
            set
            {
                this.reader.SequencePrototype = value;
            }
        }

        #endregion

        #region IDisposable Members

        public void Close()
        {
            this.reader.Close();
        }

        #endregion

    }
}
