/*
 * Drives the GUI after plain SSR files are loaded for statistics. The constructor keeps the view
 * and the statistic model and calls UpdateView at once, so the model must be filled first. Unlike
 * the couples state, it enables export and every statistic, sorting and boundary input. Its report
 * adds the detected file format and both the total and the subset SSR counts.
 */
using System.Text;
using System.IO;
using Bio.Repetitive.Microsat;

namespace GalteVio
{
    /// <summary>
    /// State, Model to control the Application in this state.
    /// </summary>
    public class GalteVioState_SSRLoaded : IGalteVioMain_State
    {
        private IGalteVioView view;
        private Model_SSRStatistic mStatistic;
        public GalteVioState_SSRLoaded(IGalteVioView view, Model_SSRStatistic mStatistic)
        {
            this.view = view;
            this.mStatistic = mStatistic;
            UpdateView();
        }

        public void UpdateView()
        {
            view.Button_DisplayStatisticsEnabled = true;
            view.Button_ExportSSRsEnabled = true;
            view.Button_LoadSequencesEnabled = false;
            view.Button_LoadSSRsEnabled = true;
            view.Button_SaveSearchResultsEnabled = false;
            view.Button_StartSearchEnabled = false;
            view.Button_ExtractFlankingSequenceEnabled = true;
            view.TextBox_MotifAssociationMaxDistanceEnabled = true;
            view.GroupBox_MotifStatisticsEnabled = true;
            view.CheckBox_ShowInfoEnabled = true;
            view.CheckBox_ShowLengthInfoEnabled = true;
            view.GroupBox_SearchResultSortingEnabled = true;
            view.TextBox_MinimumRequiredScoreEnabled = true;
            view.TextBox_LowerBoundaryEnabled = true;
            view.TextBox_UpperBoundaryEnabled = true;
            view.RadioButton_DisplaySearchResultsEnabled = true;
            // Both display radio buttons stay enabled here, so the user may switch between search
            // results and statistics.
            view.RadioButton_DisplayStatisticsEnabled = true;

            StringBuilder consoleText = new StringBuilder();
            string[] microSatFiles = mStatistic.MicrosatelliteFiles;
            consoleText.Append("SSR Statistic Mode - SSRs loaded:\n\n"+
                string.Format("Input files have been chosen.\n {0,2} file(s) have been selected for analysis\n", microSatFiles.GetLength(0)));

            // The format is taken from the extension of the first file only, so at least one file
            // is required; an empty array makes microSatFiles[0] throw IndexOutOfRangeException.
            consoleText.Append(string.Format("Format of the input files: {0}\n", SSRUtility.GetSSRFileModeFromExtension(Path.GetExtension(microSatFiles[0]))));
            //Input Text with File Names and info about format
            foreach (string file in microSatFiles)
            {
                consoleText.Append(Path.GetFileName(file) + '\n');
            }
            // Both counts are read from the model at this moment, so calling UpdateView again
            // after the model changes refreshes them.
            consoleText.Append(string.Format("\nThe input files contain in total: {0} SSRs, the selected subset: {1}\n", 
                mStatistic.SSRTotalCount, mStatistic.SSRSubsetCount));
            consoleText.Append(string.Format("Number of total nucleotids: {0} - Number of total fastas: {1}\n", 
                mStatistic.SequenceSummaryInfo.nucleotideCount, mStatistic.SequenceSummaryInfo.fileCount));
            consoleText.Append("\nYou can either export the selected SSR-subset or display the statistics of the subset!!\n");
            consoleText.Append("If you want to enter the search-mode hit the Reset-Button");
            view.RichTextBox_AnalyzedText = "";
            view.RichTextBox_FileStatusText = consoleText.ToString();
        }
    }
}
