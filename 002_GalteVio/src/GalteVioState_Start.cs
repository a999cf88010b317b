/*
 * Puts the main window into its starting state, before anything has been chosen. The constructor
 * stores the view and calls UpdateView at once. UpdateView enables loading sequences, loading SSRs
 * and choosing a results file, and disables search, statistics, export and flank extraction. It
 * then clears the analysis box and writes instructions for both modes into the file status box.
 */
using System.Text;

namespace GalteVio
{
    /// <summary>
    /// State, Model to control the Application in this state: nothing has been chosen yet.
    /// </summary>
    public class GalteVioState_Start : IGalteVioMain_State
    {
        private IGalteVioView view;

        public GalteVioState_Start(IGalteVioView view)
        {
            this.view = view;
            // Calling this in the constructor makes the view show this state as soon as the object
            // exists; a null view throws here.
            UpdateView();
        }

        public void UpdateView()
        {
            view.Button_DisplayStatisticsEnabled = false;
            view.Button_ExportSSRsEnabled = false;
            // Either mode can be entered: the search by choosing sequences or an output file, the
            // statistic mode by loading SSRs.
            view.Button_LoadSequencesEnabled = true;
            view.Button_LoadSSRsEnabled = true;
            view.Button_SaveSearchResultsEnabled = true;
            // Search stays off because this state holds no sequences or output file yet.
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
            consoleText.Append("SSR Search Mode:\n\nChoose the files containing the sequences you want to analyise and an output file to start the SSR-Search!!\n");
            consoleText.Append("\nSSR Statistic Mode:\n\nLoad SSRs to display their statistics or to export them!!");
            // Emptying the analysis box keeps no text shown from an earlier state.
            view.RichTextBox_AnalyzedText = "";
            view.RichTextBox_FileStatusText = consoleText.ToString();
        }
    }
}
