/*
 * Acts as the Windows Forms view for flanking-sequence extraction: it forwards each button and
 * radio-button click to the ExtractionControl given to its constructor. The control updates the
 * form back through the write-only IExtractFlankView properties, such as enabling the start button
 * or hiding the 3' box. Flank settings are read from the text boxes only when extraction starts. A
 * length that is not a valid Int32 shows a message in the top label instead of reaching the
 * control.
 */
using System;
using System.Windows.Forms;

namespace GalteVio
{
    public partial class ExtractFlank : Form, IExtractFlankView
    {
        /// <summary>
        /// Assigned once in the constructor; every click handler dereferences it.
        /// </summary>
        ExtractionControl control;

        public string LabelExtractText_Text { set { this.lExtractText.Text = value; } }
        public bool ButtonStartExtraction_Enabled { set { this.bStartExtraction.Enabled = value; } }
        public string TextBoxChoseOutputFile_Text { set { this.tbOutputFile.Text = value; } }
        public string TextBoxChoseInputFile_Text { set { this.tbInputFiles.Text = value; } }
        public string Label5PrimeFank_Text { set { this.l5PFlank.Text = value; } }
        /// <summary>
        /// This sets Enabled, not Visible, so the label stays shown but greyed
        /// out.
        /// </summary>
        public bool Label5PrimeFlank_Enabled { set { this.l5PFlank.Enabled = value; } }
        public bool Label3PrimeFlank_Enabled { set { this.l3PFlank.Enabled = value; } }

        /// <summary>
        /// Hides the 3' box outright, while the flank labels are only greyed out through Enabled.
        /// </summary>
        public bool TextBox3PrimeFlank_Visible { set { this.tbFlank3Prime.Visible = value; } }
        public string TextBox3PrimeFlank_Text { set { this.tbFlank3Prime.Text = value; } }

        public string TextBox5PrimeFlank_Text { set { this.tbFlank5Prime.Text = value; } }
        public bool ButtonChoseOutputFile_Enabled { set { this.bChoseOutputFile.Enabled = value; } }


        /* Initialisation */
        public ExtractFlank(ExtractionControl control)
        {
            InitializeComponent();
            this.control = control;
        }

        private void ExtractFlank_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds settings from whichever radio button is checked. In per-side mode, boxes "200"
        /// and "150" give flank5Prime 200 and flank3Prime 150.
        /// </summary>
        private ExtractFlankingSettings GetExtractionSettings()
        {
            ExtractFlankingSettings settings = new ExtractFlankingSettings();
            if (rbFlexibleFlank.Checked)
            {
                settings.totalFlankMode = false;
                // Convert.ToInt32 throws FormatException on non-numeric text and OverflowException
                // beyond Int32 range; an empty box throws FormatException too. The click handler
                // catches both.
                settings.flank5Prime = Convert.ToInt32(this.tbFlank5Prime.Text);
                settings.flank3Prime = Convert.ToInt32(this.tbFlank3Prime.Text);
            }
            else if (rbFixedTotalLength.Checked)
            {
                settings.totalFlankMode = true;
                // In total-length mode the 5' box is reused for the total, so "400" gives
                // totalFlankLength 400. The 3' box is ignored, and flank5Prime and flank3Prime are
                // not set here.
                settings.totalFlankLength = Convert.ToInt32(this.tbFlank5Prime.Text);
            }
            else { throw (new Exception("Invalid Radio Button status")); }
            return settings;
        }

        /* Button function */

        private void bChoseInputFile_Click(object sender, EventArgs e)
        {
            // The start folder, filter and Multiselect are reassigned on every click, before the
            // dialog opens.
            ofdChoseInput.InitialDirectory = control.StartupPath;
            ofdChoseInput.Filter = "Sequences in fasta (.fa .fasta .txt) |*.fa;*.txt;*.fasta";
            ofdChoseInput.Multiselect = true;
            if (ofdChoseInput.ShowDialog() == DialogResult.OK)
            {
                // With Multiselect on, FileNames carries every selected file.
                control.ButtonChoseInputFileClick(ofdChoseInput.FileNames);
            }
        }

        private void bChoseOutputFile_Click(object sender, EventArgs e)
        {
            sfdChoseOutput.InitialDirectory = control.StartupPath;
            sfdChoseOutput.Filter = "Sequences in fasta (.fasta)|*.fasta";
            if (sfdChoseOutput.ShowDialog() == DialogResult.OK)
            {
                control.ButtonChoseOutputFileClick(sfdChoseOutput.FileName);
            }
        }

        private void bStartExtraction_Click(object sender, EventArgs e)
        {
            // Settings are read only when extraction starts, so any edits to the text boxes up to
            // this click are used. A length that is no whole number starts nothing.
            ExtractFlankingSettings settings;
            try
            {
                settings = GetExtractionSettings();
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                this.lExtractText.Text = "The flanking lengths have to be whole numbers; the extraction was not started";
                return;
            }
            control.ButtonStartExtractionClick(settings);
        }

        private void rbFlexibleFlank_Click(object sender, EventArgs e)
        {
            // Both radio buttons share this handler. It passes true for fixed 5'/3' lengths and
            // false for fixed total length.
            control.FlankingModeChanged(!rbFixedTotalLength.Checked);
        }

    }
}
