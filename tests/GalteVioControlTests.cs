/*
 * Tests GalteVioControl through a view double. The double's fields keep whatever the control sets,
 * while Mode, Subset, Parameters and LoadIntoStatistic are set by the test for the control to
 * read. One test runs an SSR search from chosen files and then repeats it into the statistic mode.
 * Another steps through the search modes and checks which input boxes are enabled and how the
 * shared box is labelled and filled. A third chooses files in both orders, resets, and sets the
 * startup path.
 */
using System.IO;
using System.Text;
using Bio.Repetitive.Microsat;
using GalteVio;
using GalteVioSearchSupport;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Stands for the GalteVio form: keeps what the control and the states set.
    /// </summary>
    internal class TestGalteVioView : IGalteVioView
    {
        /// <summary>
        /// Fixed penalty is the starting mode; Parameters stays null unless a test sets it.
        /// </summary>
        public SSRSearchMode Mode = SSRSearchMode.MisMatchFixedPenalty;
        public SSRSubsetBoundary Subset = new SSRSubsetBoundary { lowerBoundary = 1, upperBoundary = 6, minimumScore = 15 };
        public SSRStatisticParameters Parameters;
        public bool LoadIntoStatistic;
        public string FileStatus, Analyzed, LabelMismatchPenalty, LabelRequirementPerfect, MismatchPenalty, RequirementPerfect, StartupPath;

        /// <summary>
        /// The enabled flags are plain auto-properties, so the tests can read each state back.
        /// </summary>
        public bool Button_DisplayStatisticsEnabled { get; set; }
        public bool Button_ExportSSRsEnabled { get; set; }
        public bool Button_LoadSequencesEnabled { get; set; }
        public bool Button_LoadSSRsEnabled { get; set; }
        public bool Button_SaveSearchResultsEnabled { get; set; }
        public bool Button_StartSearchEnabled { get; set; }
        public bool Button_ExtractFlankingSequenceEnabled { get; set; }
        public bool CheckBox_ShowInfoEnabled { get; set; }
        public bool CheckBox_ShowLengthInfoEnabled { get; set; }
        public bool GroupBox_MotifStatisticsEnabled { get; set; }
        public bool GroupBox_SearchResultSortingEnabled { get; set; }
        public string Label_MismatchPenaltyText { set { this.LabelMismatchPenalty = value; } }
        public string Label_RequirementPerfectText { set { this.LabelRequirementPerfect = value; } }
        public bool RadioButton_DisplaySearchResultsEnabled { get; set; }
        public bool RadioButton_DisplayStatisticsEnabled { get; set; }
        public bool RadioButton_DisplayStatitsticsChecked { get; set; }
        public string RichTextBox_AnalyzedText { set { this.Analyzed = value; } }
        /// <summary>
        /// Both the string setter and the StringBuilder setter write to Analyzed, so whichever the
        /// control calls last is kept.
        /// </summary>
        public StringBuilder RichTextBox_Analyzed_StringBuilder { set { this.Analyzed = value.ToString(); } }
        public string RichTextBox_FileStatusText { set { this.FileStatus = value; } }
        public bool TextBox_LowerBoundaryEnabled { get; set; }
        public bool TextBox_MaxMismatchesAtOnceEnabled { get; set; }
        public bool TextBox_MinimumRequiredScoreEnabled { get; set; }
        public bool TextBox_MinRepeatsEnabled { get; set; }
        public bool TextBox_MismatchPenaltyEnabled { get; set; }
        public string TextBox_MismatchPenaltyText { set { this.MismatchPenalty = value; } }
        public bool TextBox_MotifAssociationMaxDistanceEnabled { get; set; }
        public bool TextBox_RequiredScoreEnabled { get; set; }
        public bool TextBox_RequirementPerfectEnabled { get; set; }
        public bool TextBox_SSRSeedLengthEnabled { get; set; }
        public bool TextBox_SSRSeedRepeatsEnabled { get; set; }
        public bool TextBox_UpperBoundaryEnabled { get; set; }
        /// <summary>
        /// Read by the control; the test switches it by setting LoadIntoStatistic.
        /// </summary>
        public bool CheckBox_LoadSearchIntoStatisticCheck { get { return this.LoadIntoStatistic; } }
        public string TextBox_RequirementPerfectText { set { this.RequirementPerfect = value; } }
        public string LabelStartupPathText { set { this.StartupPath = value; } }
        public SSRSearchMode SelectedSSRSearchMode { get { return this.Mode; } }
        public SSRStatisticParameters StatisticParameters { get { return this.Parameters; } }
        public SSRSubsetBoundary SubsetBoundaries { get { return this.Subset; } }
    }

    public class GalteVioControlTests
    {
        [Fact]
        public void SearchFromTheWindowWritesTheSSRsAndShowsTheTime()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string fasta = Path.Combine(dir, "seqs.fa");
            // In s1 the run CACACACACACACAC covers bases 6-20, seven CA repeats and a C; s2 has no
            // run that reaches five repeats.
            File.WriteAllText(fasta, ">s1\nGGCATCACACACACACACACGGTAGT\n>s2\nTTGCAGATCAG\n");
            TestGalteVioView view = new TestGalteVioView { Mode = SSRSearchMode.PerfectRepeats };
            GalteVioControl control = new GalteVioControl(view);
            // Mode is changed on the view after construction, so the control has to be told.
            control.SearchModeChanged();

            control.ButtonLoadSequencesClick(new string[] { fasta });
            control.ButtonOutputFileClick(Path.Combine(dir, "out.td"));
            Assert.True(view.Button_StartSearchEnabled);
            // The search settings come in as an argument, not from the view.
            control.ButtonStartSearchClick(new GalteVioSearchSupport.SSRSearchSettings { searchMode = SSRSearchMode.PerfectRepeats, minRep = 5 });

            string[] rows = File.ReadAllLines(Path.Combine(dir, "out.td"));
            // Rows are tab-separated and start with the name, two motif columns and the positions
            // 6 and 20.
            Assert.Contains(rows, r => r.StartsWith("s1\tCA\tAC\t6\t20\t"));
            Assert.DoesNotContain(rows, r => r.StartsWith("s2\t"));
            Assert.StartsWith("Search has been finished in", view.FileStatus);
            Assert.Contains("seqs.fa", view.FileStatus);
            // After a search the start button closes and saving the results opens.
            Assert.False(view.Button_StartSearchEnabled);
            Assert.True(view.Button_SaveSearchResultsEnabled);

            // another output file searches the same sequences again, here loaded into the statistic mode
            control.ButtonOutputFileClick(Path.Combine(dir, "out.sciRo"));
            Assert.True(view.Button_StartSearchEnabled);
            // With the box checked, the status names the .sciRo file and counts the single SSR of
            // s1.
            view.LoadIntoStatistic = true;
            control.ButtonStartSearchClick(new GalteVioSearchSupport.SSRSearchSettings { searchMode = SSRSearchMode.PerfectRepeats, minRep = 5 });
            Assert.StartsWith("SSR Statistic Mode - SSRs loaded", view.FileStatus);
            Assert.Contains("out.sciRo", view.FileStatus);
            Assert.Contains("in total: 1 SSRs", view.FileStatus);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void SearchModeEnablesTheFieldsItReadsAndRelabelsTheSharedBox()
        {
            // Right after construction the boxes and labels match the starting fixed-penalty mode.
            TestGalteVioView view = new TestGalteVioView();
            GalteVioControl control = new GalteVioControl(view);
            Assert.False(view.TextBox_RequirementPerfectEnabled);
            Assert.True(view.TextBox_RequiredScoreEnabled && view.TextBox_SSRSeedLengthEnabled && view.TextBox_MaxMismatchesAtOnceEnabled);
            Assert.Equal("Mismatch penalty:", view.LabelMismatchPenalty);

            view.Mode = SSRSearchMode.MisMatchVariablePenalty;
            control.SearchModeChanged();
            Assert.Equal("Mismatch penalty: (Motif Length * X )", view.LabelMismatchPenalty);
            // The variable-penalty mode puts 1 into the penalty box, the factor the label refers
            // to.
            Assert.Equal("1", view.MismatchPenalty);

            view.Mode = SSRSearchMode.PerfectLength;
            control.SearchModeChanged();
            // PerfectLength enables the shared requirement box and the minimum repeats box, and
            // disables the score, penalty and seed-repeat boxes.
            Assert.True(view.TextBox_RequirementPerfectEnabled && view.TextBox_MinRepeatsEnabled);
            Assert.False(view.TextBox_RequiredScoreEnabled || view.TextBox_MismatchPenaltyEnabled || view.TextBox_SSRSeedRepeatsEnabled);
            Assert.Equal("Minimum total length:", view.LabelRequirementPerfect);

            view.Mode = SSRSearchMode.PerfectRepeats;
            control.SearchModeChanged();
            // PerfectRepeats turns the minimum repeats box off again and relabels the shared box.
            Assert.False(view.TextBox_MinRepeatsEnabled);
            Assert.Equal("Minimum repeats:", view.LabelRequirementPerfect);

            view.Mode = SSRSearchMode.PerfectMISA;
            control.SearchModeChanged();
            // PerfectMISA fills the shared box with this fixed text.
            Assert.Equal("14-7-5-4-4-4", view.RequirementPerfect);
        }

        [Fact]
        public void FilesAreChosenInEitherOrderAndResetStartsAgain()
        {
            TestGalteVioView view = new TestGalteVioView();
            GalteVioControl control = new GalteVioControl(view);
            // Kept to check that reset restores the opening status.
            string start = view.FileStatus;

            // An output file alone leaves start off, while loading sequences stays open.
            control.ButtonOutputFileClick("/data/out.sciRo");
            Assert.False(view.Button_StartSearchEnabled);
            Assert.True(view.Button_LoadSequencesEnabled);
            // The order of choosing does not matter; the test never creates these paths.
            control.ButtonLoadSequencesClick(new string[] { "/data/a.fa", "/data/b.fa" });
            Assert.True(view.Button_StartSearchEnabled);
            Assert.Contains("out.sciRo", view.FileStatus);

            // Reset restores the opening status and reopens the loading of SSRs.
            control.ButtonResetClick();
            Assert.Equal(start, view.FileStatus);
            Assert.True(view.Button_LoadSSRsEnabled);

            control.ButtonLoadSequencesClick(new string[] { "/data/a.fa" });
            Assert.False(view.Button_StartSearchEnabled);
            // After one sequence file, saving opens but start still waits for an output file.
            Assert.True(view.Button_SaveSearchResultsEnabled);
            control.ButtonOutputFileClick("/data/out.td");
            Assert.True(view.Button_StartSearchEnabled);

            // The chosen folder is kept by the control and shown on the view.
            control.Button_PathSelectedClick("/data");
            Assert.Equal("/data", control.StartupPath);
            Assert.Equal("/data", view.StartupPath);
        }
    }
}
