/*
 * Drives the GUI once SSR couples have been loaded for statistics. The constructor keeps the view
 * and the statistic model and calls UpdateView straight away, so the model must already hold its
 * files and counts. UpdateView enables statistic display, SSR loading and flanking extraction, and
 * locks the search and parameter inputs. It then writes a status report of the input files, the
 * couple count and the sequence totals.
 */
using System.Text;
using System.IO;
using Bio.Repetitive.Microsat;

namespace GalteVio
{
    /// <summary>
    /// State, Model to control the Application in this state.
    /// </summary>
    public class GalteVioState_SSRCouples : IGalteVioMain_State
    {
        private IGalteVioView view;
        private Model_SSRStatistic mStatistic;
        public GalteVioState_SSRCouples(IGalteVioView view, Model_SSRStatistic mStatistic)
        {
            this.view = view;
            this.mStatistic = mStatistic;
            UpdateView();
        }

        public void UpdateView()
        {
            view.Button_DisplayStatisticsEnabled = true;
            view.Button_ExportSSRsEnabled = false;
            view.Button_LoadSequencesEnabled = false;
            view.Button_LoadSSRsEnabled = true;
            view.Button_SaveSearchResultsEnabled = false;
            view.Button_StartSearchEnabled = false;
            view.Button_ExtractFlankingSequenceEnabled = true;
            view.TextBox_MotifAssociationMaxDistanceEnabled = false;
            view.GroupBox_MotifStatisticsEnabled = false;
            view.CheckBox_ShowInfoEnabled = false;
            view.CheckBox_ShowLengthInfoEnabled = false;
            view.GroupBox_SearchResultSortingEnabled = false;
            view.TextBox_MinimumRequiredScoreEnabled = false;
            view.TextBox_LowerBoundaryEnabled = false;
            view.TextBox_UpperBoundaryEnabled = false;
            // Statistics is forced as the selected display, and the next two lines disable both
            // radio buttons, so the choice cannot be changed in this state.
            view.RadioButton_DisplayStatitsticsChecked = true;
            view.RadioButton_DisplaySearchResultsEnabled = false;
            view.RadioButton_DisplayStatisticsEnabled = false;

            StringBuilder consoleText = new StringBuilder();
            string[] microSatFiles = mStatistic.MicrosatelliteFiles;
            // {0,2} right-aligns the file count in two characters, so 3 files print as " 3";
            // GetLength(0) on this one-dimensional array equals its length.
            consoleText.Append(string.Format("SSR Statistic Mode - SSR couples loaded:\n\nInput files have been chosen.\n {0,2} file(s) have been selected for analysis\n", microSatFiles.GetLength(0)));

            foreach (string file in microSatFiles)
            {
                // Only the file name is shown; Path.GetFileName drops the directory part.
                consoleText.Append(Path.GetFileName(file) + '\n');
            }
            consoleText.Append(string.Format("\nThe input files contain in total: {0} SSR couples\n",
                mStatistic.SSRCoupleCount));
            consoleText.Append(string.Format("Number of total nucleotids: {0} - Number of total fastas: {1}\n",
                mStatistic.SequenceSummaryInfo.nucleotideCount, mStatistic.SequenceSummaryInfo.fileCount));
            consoleText.Append("\nYou can either export the selected SSR-subset or display the statistics of the subset!!\n");
            consoleText.Append("If you want to enter the search-mode hit the Reset-Button");
            view.RichTextBox_AnalyzedText = "";
            view.RichTextBox_FileStatusText = consoleText.ToString();
        }
    }
}
