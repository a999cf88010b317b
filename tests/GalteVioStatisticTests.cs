/*
 * Drives GalteVioControl in its SSR statistic mode through a test view, checking the status text,
 * the displayed output and the export and reload round trips. Each test writes a small .sciRo file
 * of three SSRs with footer counts, sets the statistic parameters on the view and loads the file.
 * It then works on the control that Load returns. The view carries both the inputs the control
 * reads (parameters, subset, display choice) and the outputs it writes (status, analysed text,
 * button states).
 */
using System.IO;
using Bio.Repetitive.Microsat;
using Bio.Repetitive.Microsat.Statistics;
using GalteVio;
using Xunit;

namespace Tests
{
    public class GalteVioStatisticTests
    {
        /// <summary>
        /// Writes one record: a header line with the sequence name, then a line with motif, start,
        /// end, a total length of end - start + 1 and the score, then the repeat itself. For CA
        /// from 3 to 18 the total length is 16.
        /// </summary>
        private static string SSRLine(string name, string motif, int start, int end, int score, string sequence)
        {
            return string.Format(">{0}\nMotif: {1} - SSR start: {2} - SSR end: {3} - Total length: {4} - Score: {5} - Mismatches: 0 - Search Mode: PerfectRepeats\n{6}\n",
                name, motif, start, end, end - start + 1, score, sequence);
        }

        /// <summary>
        /// A control in the statistic mode with three SSRs loaded from a .sciRo file; s1's two
        /// SSRs are 7 bases apart.
        /// </summary>
        private static GalteVioControl Load(TestGalteVioView view, string dir)
        {
            string file = Path.Combine(dir, "found.sciRo");
            // The footer lines give the nucleotide and file counts (200 and 2) that the status
            // text repeats.
            File.WriteAllText(file, SSRLine("s1", "CA", 3, 18, 16, "CACACACACACACACA") + SSRLine("s1", "T", 25, 39, 15, "TTTTTTTTTTTTTTT")
                + SSRLine("s2", "AGC", 5, 22, 18, "AGCAGCAGCAGCAGCAGC") + "\n#Nucleotide count: 200\n#File count: 2\n");
            // With maxDistanceForAssociation 10, s1's CA and T, which are 7 bases apart, are close
            // enough to form a couple; s2 holds a single SSR.
            view.Parameters = new SSRStatisticParameters
            {
                displayMotifStatistics = true, motifStat_FS = true, displayMotifLengthStatistics = true,
                displayMotifAssociationStatistics = true, motifAssoc_FS = true, maxDistanceForAssociation = 10,
                minimumFrequencyInCount = 1, couplesSubtype = SSRStatisticParameters.CoupleSubtype.All,
                statisticDetailLevel = SSRStatistics_DetailLevel.Basic,
            };
            GalteVioControl control = new GalteVioControl(view);
            control.ButtonLoadSSRsClick(new string[] { file });
            return control;
        }

        private static string NewDir()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        [Fact]
        public void LoadedSSRsShowTheirCountsAndTheSubsetFollowsTheBoundaries()
        {
            string dir = NewDir();
            TestGalteVioView view = new TestGalteVioView();
            GalteVioControl control = Load(view, dir);

            Assert.StartsWith("SSR Statistic Mode - SSRs loaded", view.FileStatus);
            Assert.Contains("Format of the input files: GalteVio", view.FileStatus);
            Assert.Contains("in total: 3 SSRs, the selected subset: 3", view.FileStatus);
            Assert.Contains("nucleotids: 200 - Number of total fastas: 2", view.FileStatus);
            Assert.True(view.Button_ExportSSRsEnabled && view.Button_DisplayStatisticsEnabled && view.Button_ExtractFlankingSequenceEnabled);

            // Of the motif lengths 2, 1 and 3, only those of CA and AGC lie within 2 to 6, which
            // matches the subset count of 2.
            view.Subset = new SSRSubsetBoundary { lowerBoundary = 2, upperBoundary = 6, minimumScore = 0 };
            control.SubsetChanged();
            Assert.Contains("in total: 3 SSRs, the selected subset: 2", view.FileStatus);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void DisplayShowsTheStatisticsOrTheSortedSubset()
        {
            string dir = NewDir();
            TestGalteVioView view = new TestGalteVioView { RadioButton_DisplayStatitsticsChecked = true };
            GalteVioControl control = Load(view, dir);

            control.ButtonDisplayStatisticClick();
            Assert.Contains("Motif statistics - Fully standardized", view.Analyzed);
            Assert.Contains("Motif length statistics", view.Analyzed);
            Assert.Contains("Motif association statistics - FullyStandardized", view.Analyzed);
            // A-AC is the label the test expects for s1's couple.
            Assert.Contains("A-AC", view.Analyzed);

            // With the radio button off, the display lists the subset instead, one SSR per row
            // under the header.
            view.RadioButton_DisplayStatitsticsChecked = false;
            view.Parameters.ssrSortMode = SSR.SSRSort.SSRSortMode.Score;
            control.ButtonDisplayStatisticClick();
            string[] rows = view.Analyzed.Split('\n');
            // TrimEnd removes the carriage return that splitting on '\n' leaves behind when rows
            // end in \r\n.
            Assert.Equal(SSR.ToStringHeader(), rows[0].TrimEnd('\r'));
            // Sorting by score puts s2's AGC (18) first, s1's CA (16) second and s1's T (15)
            // third.
            Assert.StartsWith("s2\tAGC", rows[1]);
            Assert.StartsWith("s1\tT", rows[3]);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ExportedSubsetAndCouplesLoadBack()
        {
            string dir = NewDir();
            TestGalteVioView view = new TestGalteVioView();
            GalteVioControl control = Load(view, dir);

            // The extension picks the export format: .td writes the SSR subset and .ssrCou writes
            // the couples.
            control.ButtonExportSSRsClick(Path.Combine(dir, "subset.td"));
            control.ButtonExportSSRsClick(Path.Combine(dir, "couples.ssrCou"));

            control.ButtonLoadSSRsClick(new string[] { Path.Combine(dir, "subset.td") });
            Assert.Contains("in total: 3 SSRs, the selected subset: 3", view.FileStatus);
            // The couples file holds s1's single pair; loading it switches the status to couples
            // and turns SSR export off.
            control.ButtonLoadSSRsClick(new string[] { Path.Combine(dir, "couples.ssrCou") });
            Assert.StartsWith("SSR Statistic Mode - SSR couples loaded", view.FileStatus);
            Assert.Contains("in total: 1 SSR couples", view.FileStatus);
            Assert.False(view.Button_ExportSSRsEnabled);
            Directory.Delete(dir, true);
        }
    }
}
