using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Bio.IO.Seq;
using Bio.Repetitive.Microsat;
using Bio.Seq;
using GalteVioSearchSupport;

namespace GalteVio
{
    /// <summary>
    /// Takes every click of the GalteVio form. It owns the models and the current state, and is
    /// the only place a state is created.
    /// </summary>
    public class GalteVioControl
    {
        private IGalteVioView view;
        private IGalteVioMain_State state;
        private Model_SSRSearch mSearch;
        private Model_SSRStatistic mStatistic;
        private string startupPath;

        public GalteVioControl(IGalteVioView view)
        {
            this.view = view;
            this.mSearch = new Model_SSRSearch();
            this.startupPath = Environment.CurrentDirectory;
            this.view.LabelStartupPathText = this.startupPath;
            this.SearchModeChanged();
            this.state = new GalteVioState_Start(this.view);
        }

        /// <summary>
        /// The folder every file dialog opens in.
        /// </summary>
        public string StartupPath
        {
            get { return this.startupPath; }
        }

        public void ButtonResetClick()
        {
            this.mSearch.Reset();
            this.mStatistic = null;
            this.state = new GalteVioState_Start(this.view);
        }

        public void ButtonLoadSequencesClick(string[] files)
        {
            this.mSearch.SequenceFiles = files;
            if (this.mSearch.SaveFile == null)
            {
                this.state = new GalteVioState_SequencesChosen(this.view, this.mSearch);
            }
            else
            {
                this.state = new GalteVioState_SequencesAndSaveFilesChosen(this.view, this.mSearch);
            }
        }

        public void ButtonOutputFileClick(string file)
        {
            this.mSearch.SaveFile = file;
            if (this.mSearch.SequenceFiles == null)
            {
                this.state = new GalteVioState_SaveFileChosen(this.view, this.mSearch);
            }
            else
            {
                this.state = new GalteVioState_SequencesAndSaveFilesChosen(this.view, this.mSearch);
            }
        }

        /// <summary>
        /// Runs the search; with the "load search results into statistic mode" box ticked, the
        /// output file is then loaded as by the "Load SSRs" button.
        /// </summary>
        public void ButtonStartSearchClick(GalteVioSearchSupport.SSRSearchSettings settings)
        {
            this.mSearch.StartSSRSearch(settings);
            this.state = new GalteVioState_SearchFinished(this.view, this.mSearch);
            if (this.view.CheckBox_LoadSearchIntoStatisticCheck)
            {
                this.ButtonLoadSSRsClick(new string[] { this.mSearch.SaveFile });
            }
        }

        /// <summary>
        /// Enables the settings the selected mode reads and relabels the shared "requirement" box
        /// and the mismatch penalty, with the mode's default values (those of GalteVioCo).
        /// </summary>
        public void SearchModeChanged()
        {
            SSRSearchMode mode = this.view.SelectedSSRSearchMode;
            bool perfect = mode == SSRSearchMode.PerfectRepeats || mode == SSRSearchMode.PerfectLength || mode == SSRSearchMode.PerfectMISA;
            this.view.TextBox_RequirementPerfectEnabled = perfect;
            this.view.TextBox_MinRepeatsEnabled = mode == SSRSearchMode.PerfectLength;
            this.view.TextBox_RequiredScoreEnabled = !perfect;
            this.view.TextBox_MismatchPenaltyEnabled = !perfect;
            this.view.TextBox_SSRSeedLengthEnabled = !perfect;
            this.view.TextBox_SSRSeedRepeatsEnabled = !perfect;
            this.view.TextBox_MaxMismatchesAtOnceEnabled = !perfect;
            switch (mode)
            {
                case SSRSearchMode.PerfectRepeats:
                    this.view.Label_RequirementPerfectText = "Minimum repeats:";
                    this.view.TextBox_RequirementPerfectText = "5";
                    break;
                case SSRSearchMode.PerfectLength:
                    this.view.Label_RequirementPerfectText = "Minimum total length:";
                    this.view.TextBox_RequirementPerfectText = "15";
                    break;
                case SSRSearchMode.PerfectMISA:
                    this.view.Label_RequirementPerfectText = "MISA definition (mono-hexa):";
                    this.view.TextBox_RequirementPerfectText = "14-7-5-4-4-4";
                    break;
                case SSRSearchMode.MisMatchFixedPenalty:
                    this.view.Label_MismatchPenaltyText = "Mismatch penalty:";
                    this.view.TextBox_MismatchPenaltyText = "5";
                    break;
                case SSRSearchMode.MisMatchVariablePenalty:
                    this.view.Label_MismatchPenaltyText = "Mismatch penalty: (Motif Length * X )";
                    this.view.TextBox_MismatchPenaltyText = "1";
                    break;
            }
        }

        public void Button_PathSelectedClick(string path)
        {
            this.startupPath = path;
            this.view.LabelStartupPathText = path;
        }

        /// <summary>
        /// Writes the chunks of each file to one FASTA file beside it, "name_chunks" with the
        /// file's extension, and lists where they went in the status box.
        /// </summary>
        public void Button_DigestSequencesClick(string[] files, DigestionSettings settings)
        {
            StringBuilder consoleText = new StringBuilder();
            consoleText.Append(string.Format("Predigestion into chunks of {0} with an overhead of {1}:\n\n", settings.digestToSize, settings.overhead));
            foreach (string file in files)
            {
                string chunkFile = Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file) + "_chunks" + Path.GetExtension(file));
                FastaReaderSequenceChopper<NucleotideSequence> reader = new FastaReaderSequenceChopper<NucleotideSequence>(file, new DNASequenceValidator_ATCGNYRWSKMBDHV(), false, settings.digestToSize, settings.overhead);
                FastaWriter<NucleotideSequence> writer = new FastaWriter<NucleotideSequence>(chunkFile);
                int chunkCount = 0;
                List<NucleotideSequence> chunks;
                while ((chunks = reader.GetSequences()).Count > 0)
                {
                    writer.WriteSequences(chunks);
                    chunkCount += chunks.Count;
                }
                reader.Close();
                writer.Close();
                consoleText.Append(string.Format("{0}: {1} chunks written to\n{2}\n", Path.GetFileName(file), chunkCount, chunkFile));
            }
            this.view.RichTextBox_FileStatusText = consoleText.ToString();
        }

        /// <summary>
        /// Loads the SSR files (or an SSR couple file) into the statistic mode, with the subset
        /// the form's boundaries choose.
        /// </summary>
        public void ButtonLoadSSRsClick(string[] files)
        {
            this.mStatistic = new Model_SSRStatistic(files);
            this.mStatistic.SetSubset(this.view.SubsetBoundaries);
            if (this.mStatistic.CouplesLoaded)
            {
                this.state = new GalteVioState_SSRCouples(this.view, this.mStatistic);
            }
            else
            {
                this.state = new GalteVioState_SSRLoaded(this.view, this.mStatistic);
            }
        }

        /// <summary>
        /// Applies the form's subset boundaries to the loaded SSRs and shows the new counts.
        /// </summary>
        public void SubsetChanged()
        {
            if (this.mStatistic != null)
            {
                this.mStatistic.SetSubset(this.view.SubsetBoundaries);
                this.state.UpdateView();
            }
        }

        public void ButtonDisplayStatisticClick()
        {
            this.view.RichTextBox_Analyzed_StringBuilder = this.mStatistic.GetAnalysis(this.view.StatisticParameters, this.view.RadioButton_DisplayStatitsticsChecked);
        }

        public void ButtonExportSSRsClick(string file)
        {
            this.mStatistic.Export(file, this.view.StatisticParameters);
        }

        /// <summary>
        /// Opens the ExtractFlank dialog for the SSRs (or couples) of the current subset.
        /// </summary>
        public void Button_ExtractFlankingSequencesClick()
        {
            ExtractionControl extraction = new ExtractionControl(this.startupPath, this.mStatistic.GetSubsetPositionables());
            ExtractFlank dialog = new ExtractFlank(extraction);
            extraction.View = dialog;
            dialog.ShowDialog();
        }
    }
}
