/*
 * Puts the GUI into a locked mode. The constructor stores the view and at once calls UpdateView,
 * which switches off the load, search, save, statistics and flanking controls and the parameter
 * inputs. It then clears the analysis pane and shows a fixed licence message in the file-status
 * pane. No model is kept, so only the view is read or written.
 */
using System.Text;

namespace GalteVio
{
    public class GalteVioState_Deactivated : IGalteVioMain_State
    {
        private IGalteVioView view;

        /// <summary>
        /// Creating the state is enough to refresh the GUI; no separate UpdateView call is needed.
        /// </summary>
        public GalteVioState_Deactivated(IGalteVioView view)
        {
            this.view = view;
            UpdateView();
        }

        public void UpdateView()
        {
            view.Button_DisplayStatisticsEnabled = false;
            view.Button_ExportSSRsEnabled = true;
            view.Button_LoadSequencesEnabled = false;
            view.Button_LoadSSRsEnabled = false;
            view.Button_SaveSearchResultsEnabled = false;
            view.Button_StartSearchEnabled = false;
            view.Button_ExtractFlankingSequenceEnabled = false;
            view.TextBox_MotifAssociationMaxDistanceEnabled = false;
            view.GroupBox_MotifStatisticsEnabled = false;
            view.CheckBox_ShowInfoEnabled = false;
            view.CheckBox_ShowLengthInfoEnabled = false;
            view.GroupBox_SearchResultSortingEnabled = false;
            view.TextBox_MinimumRequiredScoreEnabled = false;
            view.TextBox_LowerBoundaryEnabled = false;
            view.TextBox_UpperBoundaryEnabled = false;
            view.RadioButton_DisplaySearchResultsEnabled = false;
            view.RadioButton_DisplayStatisticsEnabled = false;

            StringBuilder consoleText = new StringBuilder();
            consoleText.Append(string.Format("GalteVio is deactivated; Please obtain a proper license"));
            view.RichTextBox_AnalyzedText = "";
            view.RichTextBox_FileStatusText = consoleText.ToString();
        }
    }
}
