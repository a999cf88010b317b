/*
 * Drives the GUI once both the input sequence files and an output file are chosen. The constructor
 * keeps the view and the search model and calls UpdateView immediately, so both must be set in the
 * model beforehand. Start search is the only enabled button, which makes beginning the search the
 * sole next action, while the parameter and statistic inputs stay editable. The report lists the
 * input files, then the output file.
 */
using System.Text;
using System.IO;
using GalteVioSearchSupport;

namespace GalteVio
{
    /// <summary>
    /// State, Model to control the Application in this state.
    /// </summary>
    public class GalteVioState_SequencesAndSaveFilesChosen : IGalteVioMain_State
    {
        private IGalteVioView view;
        private Model_SSRSearch mSearch;

        public GalteVioState_SequencesAndSaveFilesChosen(IGalteVioView view, Model_SSRSearch mSearch)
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
            view.Button_LoadSSRsEnabled = false;
            view.Button_SaveSearchResultsEnabled = false;
            // Every other button is disabled here, so loading or saving is not possible from this
            // state.
            view.Button_StartSearchEnabled = true;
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
            consoleText.Append("SSR Search Mode:\n\n");
            // {0,2} right-aligns the count of input files in two characters, so 12 files print as
            // "12" and 5 as " 5".
            consoleText.Append(string.Format("Input and Output files have been chosen\n Input files: {0,2}\n", sequenceFiles.GetLength(0)));

            //Input Text with File Names
            foreach (string file in sequenceFiles)
            {
                consoleText.Append(Path.GetFileName(file) + '\n');
            }
            consoleText.Append("\nOutput file chosen:\n");
            // Only the output file's name is printed; Path.GetFileName strips its directory.
            consoleText.Append(Path.GetFileName(mSearch.SaveFile) + '\n');
            consoleText.Append("\nPress the Start search Button to beginn the SSR-search!!\n");
            consoleText.Append("If you want to select other files or enter the statistic mode hit the Reset-Button");
            view.RichTextBox_AnalyzedText = "";
            view.RichTextBox_FileStatusText = consoleText.ToString();
        }
    }


}
