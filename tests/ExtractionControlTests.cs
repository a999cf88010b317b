/*
 * Tests the extraction of SSRs together with their flanking sequence. One test drives
 * ExtractionControl through a view double that only records what the control sets. It chooses the
 * input and output files in turn, checks which buttons open up, and then checks the FASTA of
 * flanked SSRs that is written. The other test runs the flanking-sequence reader decorator
 * directly, with fixed 5' and 3' lengths or with a total length, and checks that flanks are cut at
 * the sequence ends.
 */
using System.Collections.Generic;
using System.IO;
using Bio.IO.Seq;
using Bio.Repetitive.Microsat;
using Bio.Seq;
using GalteVio;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each setter only stores its value in a public field, so the test can read back what the
    /// control last set.
    /// </summary>
    internal class TestExtractFlankView : IExtractFlankView
    {
        public string Label, InputFiles, OutputFile, Label5Prime;
        public bool StartEnabled, OutputEnabled, Label3PrimeVisible, TextBox3PrimeVisible;

        public string LabelExtractText_Text { set { this.Label = value; } }
        public bool ButtonStartExtraction_Enabled { set { this.StartEnabled = value; } }
        public string TextBoxChoseOutputFile_Text { set { this.OutputFile = value; } }
        public string TextBoxChoseInputFile_Text { set { this.InputFiles = value; } }
        public string Label5PrimeFank_Text { set { this.Label5Prime = value; } }
        public bool Label3PrimeFlank_Enabled { set { this.Label3PrimeVisible = value; } }
        public bool TextBox3PrimeFlank_Visible { set { this.TextBox3PrimeVisible = value; } }
        public bool ButtonChoseOutputFile_Enabled { set { this.OutputEnabled = value; } }
    }

    public class ExtractionControlTests
    {
        [Fact]
        public void ExtractionWritesEachSSRWithItsFlanks()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            // The T run sits at 16-20 of s and the AC run at 5-12 of t.
            File.WriteAllText(Path.Combine(dir, "a.fa"), ">s\nAACCGGTTACGTACGTTTTTGGGGG\n");
            File.WriteAllText(Path.Combine(dir, "b.fa"), ">t\nGGGGACACACACTT\n");
            List<IPositionable> subset = new List<IPositionable>
            {
                new SSR("s", "T", SequenceFactory.GetSmallSequence("TTTTT"), 16, 20, 5, 0, SSRSearchMode.PerfectRepeats),
                new SSR("t", "AC", SequenceFactory.GetSmallSequence("ACACACAC"), 5, 12, 8, 0, SSRSearchMode.PerfectRepeats),
            };
            TestExtractFlankView view = new TestExtractFlankView();
            ExtractionControl control = new ExtractionControl(dir, subset);
            control.View = view;
            // The pending count comes from the subset as soon as the view is attached.
            Assert.StartsWith("2 SSRs are pending extraction", view.Label);
            Assert.False(view.StartEnabled || view.OutputEnabled);

            // Start stays off until the input files and then the output file have been chosen.
            control.ButtonChoseInputFileClick(new string[] { Path.Combine(dir, "a.fa"), Path.Combine(dir, "b.fa") });
            Assert.True(view.OutputEnabled);
            control.ButtonChoseOutputFileClick(Path.Combine(dir, "flanks.fasta"));
            Assert.True(view.StartEnabled);
            control.FlankingModeChanged(false);
            Assert.False(view.TextBox3PrimeVisible);
            // A total of 10 leaves 5 flanking bases around the 5-base SSR, 2 before and 3 after
            // (CG and GGG), and 2 around the 8-base one, 1 on each side.
            control.ButtonStartExtractionClick(new ExtractFlankingSettings { totalFlankMode = true, totalFlankLength = 10 });

            // Each record is named after its parent and SSR positions and is followed by a blank
            // line.
            Assert.Equal(new string[] { ">s_16_20", "CGTTTTTGGG", "", ">t_5_12", "GACACACACT", "" }, File.ReadAllLines(Path.Combine(dir, "flanks.fasta")));
            Assert.StartsWith("2 of 2 SSRs have been written", view.Label);
            Directory.Delete(dir, true);
        }

        private static List<string> Flank(List<IPositionable> toFlank, int up, int down, int total)
        {
            string path = Path.GetTempFileName();
            // The sequence of s is wrapped over three lines; t has no entry in the list, so it
            // yields no record.
            File.WriteAllText(path, ">s\nAACCGGTTAC\nGTACGTTTTT\nGGGGG\n>t\nACGT\n");
            ISequenceReader<NucleotideSequence> reader = new FastaReader_Sequence<NucleotideSequence>(path, new DNASequenceValidator_ATCGNYRWSKMBDHV(), false);
            // A positive total picks the total-length constructor; otherwise the separate 5' and
            // 3' lengths are used.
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
            // The sequence is left empty; the decorator is given the parent name and the
            // positions.
            return new NucleotideSequence("x", parent, SequenceFactory.GetSmallSequence(), start, end);
        }

        [Fact]
        public void FlanksAreCutAtTheSequenceEnds()
        {
            // s = AACCGGTTAC GTACGTTTTT GGGGG (25 bases); positions 1-based, inclusive
            List<IPositionable> toFlank = new List<IPositionable> { At("s", 3, 6), At("s", 16, 20) };

            // Two bases on each side take 3-6 to 1-8 and 16-20 to 14-22; with five, the first
            // flank is cut at base 1 and the second ends exactly at base 25.
            Assert.Equal(new List<string> { "s_3_6:1-8:AACCGGTT", "s_16_20:14-22:CGTTTTTGG" }, Flank(toFlank, 2, 2, 0));
            Assert.Equal(new List<string> { "s_3_6:1-11:AACCGGTTACG", "s_16_20:11-25:GTACGTTTTTGGGGG" }, Flank(toFlank, 5, 5, 0));
            // total 12: 8 flanking bases (4 and 4) around the 4-base SSR, cut at the start; 3 and 4 around the 5-base one
            Assert.Equal(new List<string> { "s_3_6:1-10:AACCGGTTAC", "s_16_20:13-24:ACGTTTTTGGGG" }, Flank(toFlank, 0, 0, 12));
        }
    }
}
