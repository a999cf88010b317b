using System;
using System.Collections.Generic;

namespace Bio.IO.Seq
{
    public partial class SequenceReaderDecorator_ExtractFlankingSequences<TSimpleSequence>
    {
        #region ISequenceReader<TSimpleSequence> Members
        /// <summary>
        /// Returns, for the next batch of the inner reader, each positionable of a read sequence with
        /// its flanks, and an empty list when the inner reader is at its end. Positions are 1-based
        /// and inclusive; a flank is cut where the sequence ends. In total mode the flanks are
        /// (totalFlankLength - positionable length) split in two, the 3' flank taking the odd base.
        /// </summary>
        public List<TSimpleSequence> GetSequences()
        {
            List<TSimpleSequence> flanked = new List<TSimpleSequence>();
            List<TSimpleSequence> sequences;
            //a batch without any positionable must not end the reading
            while (flanked.Count == 0 && (sequences = this.reader.GetSequences()).Count > 0)
            {
                foreach (TSimpleSequence seq in sequences)
                {
                    if (!this.toFlank.ContainsKey(seq.Name))
                    {
                        continue;
                    }
                    foreach (Bio.Seq.IPositionable pos in this.toFlank[seq.Name])
                    {
                        int start = (int)pos.Start;
                        int end = (int)pos.End;
                        int upstream = this.flankUpstream;
                        int downstream = this.flankDownstream;
                        if (!this.individualFlankMode)
                        {
                            upstream = (this.totalFlankLength - (end - start + 1)) / 2;
                            downstream = this.totalFlankLength - (end - start + 1) - upstream;
                        }
                        int flankStart = Math.Max(1, start - upstream);
                        int flankEnd = Math.Min(seq.Sequence.Length, end + downstream);

                        Bio.Seq.ISequence flank = this.template.NewSequence(seq.Sequence.ToString(flankStart - 1, flankEnd - flankStart + 1));
                        TSimpleSequence toAdd = this.templateSimpleSequence.NewInstance(
                            pos.ParentName + "_" + start + "_" + end + this.addToName, null, flank);
                        toAdd.ParentName = pos.ParentName;
                        toAdd.Start = flankStart;
                        toAdd.End = flankEnd;
                        flanked.Add(toAdd);
                    }
                }
            }
            return flanked;
        }
        #endregion
    }
}
