namespace GalteVio
{
    /// <summary>
    /// The setters of the ExtractFlank dialog through which ExtractionControl shows its state.
    /// </summary>
    public interface IExtractFlankView
    {
        string LabelExtractText_Text { set; }

        bool ButtonStartExtraction_Enabled { set; }

        string TextBoxChoseOutputFile_Text { set; }

        string TextBoxChoseInputFile_Text { set; }

        string Label5PrimeFank_Text { set; }

        bool Label3PrimeFlank_Enabled { set; }

        bool TextBox3PrimeFlank_Visible { set; }

        bool ButtonChoseOutputFile_Enabled { set; }
    }
}
