/*
 * Shows the state where sequence files are chosen but no output file yet. Creating it immediately
 * applies its button settings and lists the chosen files in the status box.
 */
using System.Text;
using System.IO;
using GalteVioSearchSupport;

namespace GalteVio
{
    /// <summary>
    /// State, Model to control the Application in this state.
    /// </summary>
    public class GalteVioState_SequencesChosen : IGalteVioMain_State
    {
        /// <summary>
        /// The form this state configures; UpdateView writes every setting through it.
        /// </summary>
        private IGalteVioView view;
        /// <summary>
        /// Read only for its SequenceFiles, which must be non-null when UpdateView runs.
        /// </summary>
        private Model_SSRSearch mSearch;

        public GalteVioState_SequencesChosen(IGalteVioView view, Model_SSRSearch mSearch)
        {
            this.view = view;
            this.mSearch = mSearch;
            // Calls UpdateView from the constructor so the form reflects the new state as soon as
            // it is created.
            UpdateView();
        }

        public void UpdateView()
        {
            view.Button_DisplayStatisticsEnabled = false;
            view.Button_ExportSSRsEnabled = false;
            // Loading sequences again stays disabled; as the status text says, Reset is the way to
            // choose other files.
            view.Button_LoadSequencesEnabled = false;
            view.Button_LoadSSRsEnabled = false;
            // Only choosing the output file stays enabled: the search needs it besides the
            // sequence files this state has.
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
            // {0,2} pads the count to width two, e.g. 3 shows as " 3"; GetLength(0) of this
            // one-dimensional array is its length.
            consoleText.Append(string.Format("SSR Search Mode:\n\nInput files have been chosen.\n {0,2} file(s) have been selected for analysis\n", sequenceFiles.GetLength(0)));

            //Input Text with File Names
            foreach (string file in sequenceFiles)
            {
                consoleText.Append(Path.GetFileName(file) + '\n');
            }
            consoleText.Append("\nChoose the output file before you can start the SSR-Search!!\n");
            consoleText.Append("If you want to select other files or enter the statistic mode hit the Reset-Button");
            // Clears any earlier analysis text so only the file status remains visible.
            view.RichTextBox_AnalyzedText = "";
            view.RichTextBox_FileStatusText = consoleText.ToString();
        }
    }
}
