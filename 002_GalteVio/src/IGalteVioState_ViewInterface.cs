using System.Text;

namespace GalteVio
{
    /// <summary>
    /// Represents an abstract state of the GalteVioMain class, depends on the state the GUI is displayed and the model can behave differently.
    /// </summary>
    public interface IGalteVioMain_State
    {
        /// <summary>
        /// Each state calls this to set which buttons and options are enabled and what status text
        /// is shown.
        /// </summary>
        void UpdateView();
    }

    /// <summary>
    /// This interface is the communication interface between the GalteVioMain class and its state classes.
    /// Here are all the attributes that are needed to display information in the GUI or get data from it are manupulated.
    /// </summary>
    public interface IGalteVioView
    {
        bool Button_DisplayStatisticsEnabled { set; get; }

        bool Button_ExportSSRsEnabled { set; get; }

        bool Button_LoadSequencesEnabled { set; get; }

        bool Button_LoadSSRsEnabled { set; get; }

        bool Button_SaveSearchResultsEnabled { set; get; }

        bool Button_StartSearchEnabled { set; get; }

        bool Button_ExtractFlankingSequenceEnabled { set; get; }

        bool CheckBox_ShowInfoEnabled { set; get; }

        bool CheckBox_ShowLengthInfoEnabled { set; get; }

        bool GroupBox_MotifStatisticsEnabled { set; get; }

        bool GroupBox_SearchResultSortingEnabled { set; get; }

        /// <summary>
        /// Several members only have setters, so states can write them but not read them back.
        /// </summary>
        string Label_MismatchPenaltyText { set; }

        string Label_RequirementPerfectText { set; }

        bool RadioButton_DisplaySearchResultsEnabled { set; get; }

        bool RadioButton_DisplayStatisticsEnabled { set; get; }

        /// <summary>
        /// This sets or reads whether the statistics radio button is checked, as opposed to the
        /// enabled flags around it.
        /// </summary>
        bool RadioButton_DisplayStatitsticsChecked { set; get; }

        string RichTextBox_AnalyzedText { set; }

        StringBuilder RichTextBox_Analyzed_StringBuilder { set; }

        string RichTextBox_FileStatusText { set; }

        bool TextBox_LowerBoundaryEnabled { set; get; }

        bool TextBox_MaxMismatchesAtOnceEnabled { set; get; }

        bool TextBox_MinimumRequiredScoreEnabled { set; get; }

        bool TextBox_MinRepeatsEnabled { set; get; }

        bool TextBox_MismatchPenaltyEnabled { set; get; }

        string TextBox_MismatchPenaltyText { set; }

        bool TextBox_MotifAssociationMaxDistanceEnabled { set; get; }

        bool TextBox_RequiredScoreEnabled { set; get; }

        bool TextBox_RequirementPerfectEnabled { set; get; }

        bool TextBox_SSRSeedLengthEnabled { set; get; }

        bool TextBox_SSRSeedRepeatsEnabled { set; get; }

        bool TextBox_UpperBoundaryEnabled { set; get; }

        /// <summary>
        /// This is get-only, so it is read from the form and states cannot change it.
        /// </summary>
        bool CheckBox_LoadSearchIntoStatisticCheck { get; }

        string TextBox_RequirementPerfectText { set; }

        string LabelStartupPathText { set; }

        Bio.Repetitive.Microsat.SSRSearchMode SelectedSSRSearchMode { get; }

        /// <summary>
        /// These getters return structs, so each read gives a copy, and changing a field on it does
        /// not change the form.
        /// </summary>
        SSRStatisticParameters StatisticParameters { get; }

        SSRSubsetBoundary SubsetBoundaries { get; }
    }
}
