/*
 * Checks two edge cases of the sequence core: the average GC content when no sequences are added,
 * and a word index whose counts are held in ushort.
 */
using Bio.Repetitive;
using Bio.Seq;
using Bio.Seq.Statistics;
using Xunit;

namespace Tests
{
    public class SequenceCoreTests
    {
        [Fact]
        public void GCContentOfNoSequencesIsNotANumber()
        {
            Assert.True(double.IsNaN(new NucleotideSequenceStatistic<NucleotideSequence>().AverageGC_Content));
        }

        [Fact]
        public void UshortWordCountsStopAtTheirMaximum()
        {
            RepetitiveSequenceIndexUshort index = new RepetitiveSequenceIndexUshort(2);

            index.AddToIndex(new Sequence_String(new string('A', 70000)));

            // 70000 bases give 69999 overlapping AA words, which is more than 65535; the count
            // stays at the maximum instead of wrapping to 4463.
            Assert.Equal(ushort.MaxValue, index[new Sequence_String("AA")]);
        }
    }
}
