/*
 * Drives the search side of the GUI after only an output file has been picked. The constructor
 * keeps the view and the search model and calls UpdateView immediately. Among the buttons only
 * sequence loading is enabled, so the next step is choosing input sequences, while the statistic
 * and parameter inputs stay editable. The status pane names the chosen output file.
 */
using System.Text;
using System.IO;
using GalteVioSearchSupport;

namespace GalteVio
{
    /// <summary>
    /// State, Model to control the Application in this state.
    /// </summary>
    public class GalteVioState_SaveFileChosen : IGalteVioMain_State
    {
        private IGalteVioView view;
        private Model_SSRSearch mSearch;

        public GalteVioState_SaveFileChosen(IGalteVioView view, Model_SSRSearch mSearch)
        {
            this.view = view;
            this.mSearch = mSearch;
            UpdateView();
        }

        public void UpdateView()
        {
            view.Button_DisplayStatisticsEnabled = false;
            view.Button_ExportSSRsEnabled = false;
            // This is the only button left active; searching stays disabled until sequence files
            // are also chosen.
            view.Button_LoadSequencesEnabled = true;
            view.Button_LoadSSRsEnabled = false;
            view.Button_SaveSearchResultsEnabled = false;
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
            consoleText.Append("SSR Search Mode:\n\nOutput file has been chosen.\n");
            // Only the file name of SaveFile is printed, with the directory part dropped by
            // Path.GetFileName; the model must already have SaveFile set.
            consoleText.Append(string.Format("{0} \n", Path.GetFileName(mSearch.SaveFile)));
            consoleText.Append("\nChoose the files containing the sequences you want to analyise before you can start the SSR-Search!!\n");
            consoleText.Append("If you want to select other files or enter the statistic mode hit the Reset-Button");
            view.RichTextBox_AnalyzedText = "";
            view.RichTextBox_FileStatusText = consoleText.ToString();
        }
    }
}
