/*
 * Drives the GUI after a sequence search has completed. The constructor keeps the view and the
 * search model and calls UpdateView at once, so SearchTime and SequenceFiles must already be set.
 * Saving results and loading SSRs become available, while starting another search and loading
 * sequences are disabled. The report gives the elapsed time, the input file count and each file
 * name.
 */
using System.Text;
using System.IO;
using GalteVioSearchSupport;

namespace GalteVio
{
    /// <summary>
    /// State, Model to control the Application in this state.
    /// </summary>
    public class GalteVioState_SearchFinished : IGalteVioMain_State
    {
        private IGalteVioView view;
        private Model_SSRSearch mSearch;
        public GalteVioState_SearchFinished(IGalteVioView view, Model_SSRSearch mSearch)
        {
            this.view = view;
            this.mSearch = mSearch;
            UpdateView();
        }

        public void UpdateView()
        {
            view.Button_DisplayStatisticsEnabled = false;
            view.Button_ExportSSRsEnabled = false;
            view.Button_LoadSequencesEnabled = false;
            // Loading SSRs is enabled alongside saving, so the finished output can be taken into
            // the statistic mode.
            view.Button_LoadSSRsEnabled = true;
            view.Button_SaveSearchResultsEnabled = true;
            view.Button_StartSearchEnabled = false;
            view.Button_ExtractFlankingSequenceEnabled = false;
            view.TextBox_MotifAssociationMaxDistanceEnabled = true;
            view.GroupBox_MotifStatisticsEnabled = true;
            view.CheckBox_ShowInfoEnabled = true;
            view.CheckBox_ShowLengthInfoEnabled = true;
            view.GroupBox_SearchResultSortingEnabled = true;
            view.TextBox_MinimumRequiredScoreEnabled = true;
            view.TextBox_LowerBoundaryEnabled = true;
            view.TextBox_UpperBoundaryEnabled = true;
            view.RadioButton_DisplaySearchResultsEnabled = true;
            view.RadioButton_DisplayStatisticsEnabled = true;

            StringBuilder consoleText = new StringBuilder();
            string[] sequenceFiles = mSearch.SequenceFiles;
            // {0,5:f} prints the seconds in fixed-point notation, right-aligned in five
            // characters; with the usual two decimals, 3.14159 seconds shows as " 3.14".
            consoleText.Append(string.Format("Search has been finished in {0,5:f} seconds\n\n", mSearch.SearchTime.TotalSeconds));
            // The file count is padded to two characters, so 4 files show as " 4".
            consoleText.Append(string.Format("SSR Search Mode:\n\nInput files remain chosen.\n {0,2} file(s) have been selected for analysis\n", sequenceFiles.GetLength(0)));

            //Input Text with File Names
            foreach (string file in sequenceFiles)
            {
                consoleText.Append(Path.GetFileName(file) + '\n');
            }
            consoleText.Append("\nChoose another Output-file to search the same sequences again, or load the output file into the statistic-mode\n");
            view.RichTextBox_AnalyzedText = "";
            view.RichTextBox_FileStatusText = consoleText.ToString();
        }
    }
}
