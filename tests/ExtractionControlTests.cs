using System.Collections.Generic;
using System.IO;
using Bio.IO.Seq;
using Bio.Seq;
using Xunit;

namespace Tests
{
    public class ExtractionControlTests
    {
        private static List<string> Flank(List<IPositionable> toFlank, int up, int down, int total)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, ">s\nAACCGGTTAC\nGTACGTTTTT\nGGGGG\n>t\nACGT\n");
            ISequenceReader<NucleotideSequence> reader = new FastaReader_Sequence<NucleotideSequence>(path, new DNASequenceValidator_ATCGNYRWSKMBDHV(), false);
            reader = total > 0
                ? new SequenceReaderDecorator_ExtractFlankingSequences<NucleotideSequence>(reader, toFlank, total)
                : new SequenceReaderDecorator_ExtractFlankingSequences<NucleotideSequence>(reader, toFlank, up, down);
            List<string> result = new List<string>();
            foreach (NucleotideSequence s in reader.GetSequences())
            {
                result.Add(s.Name + ":" + s.Start + "-" + s.End + ":" + s.Sequence.ToString());
            }
            reader.Close();
            File.Delete(path);
            return result;
        }

        private static IPositionable At(string parent, int start, int end)
        {
            return new NucleotideSequence("x", parent, SequenceFactory.GetSmallSequence(), start, end);
        }

        [Fact]
        public void FlanksAreCutAtTheSequenceEnds()
        {
            // s = AACCGGTTAC GTACGTTTTT GGGGG (25 bases); positions 1-based, inclusive
            List<IPositionable> toFlank = new List<IPositionable> { At("s", 3, 6), At("s", 16, 20) };

            Assert.Equal(new List<string> { "s_3_6:1-8:AACCGGTT", "s_16_20:14-22:CGTTTTTGG" }, Flank(toFlank, 2, 2, 0));
            Assert.Equal(new List<string> { "s_3_6:1-11:AACCGGTTACG", "s_16_20:11-25:GTACGTTTTTGGGGG" }, Flank(toFlank, 5, 5, 0));
            // total 12: 8 flanking bases (4 and 4) around the 4-base SSR, cut at the start; 3 and 4 around the 5-base one
            Assert.Equal(new List<string> { "s_3_6:1-10:AACCGGTTAC", "s_16_20:13-24:ACGTTTTTGGGG" }, Flank(toFlank, 0, 0, 12));
        }
    }
}
