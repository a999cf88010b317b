/*
 * Drives the flank-extraction dialog through its setter-only view. The constructor takes the
 * positionables to flank, and setting View fills in the dialog. The input-file click, output-file
 * click and start click must come in that order, because each one enables the next step and the
 * start click reads both chosen paths. The start click wraps a multi-file FASTA reader in a
 * decorator that yields flanked sequences. It copies them batch by batch into a FASTA writer, then
 * reports how many were written against how many were pending.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Bio.IO.Seq;
using Bio.IO.Seq.Misc;
using Bio.Seq;

namespace GalteVio
{
    /// <summary>
    /// Takes the clicks of the ExtractFlank dialog: the sequence files, the output file and the
    /// flanking mode, then writes every positionable of the subset with its flanks.
    /// </summary>
    public class ExtractionControl
    {
        /// <summary>
        /// Set only through View; every click handler writes through it, so View must be assigned
        /// before any click arrives.
        /// </summary>
        private IExtractFlankView view;
        /// <summary>
        /// The list given at construction; its Count appears in every status label, and the start
        /// click writes it into the settings so the decorator flanks exactly these.
        /// </summary>
        private List<IPositionable> toFlank;
        private string startupPath;
        /// <summary>
        /// Null until ButtonChoseInputFileClick; the start click passes it unchecked to the reader.
        /// </summary>
        private string[] inputFiles;
        private string outputFile;

        public ExtractionControl(string startupPath, List<IPositionable> toFlank)
        {
            this.startupPath = startupPath;
            this.toFlank = toFlank;
        }

        public string StartupPath
        {
            get { return this.startupPath; }
        }

        /// <summary>
        /// Setting the view shows how many are pending; the extraction starts only after the
        /// sequence and output files are chosen.
        /// </summary>
        public IExtractFlankView View
        {
            set
            {
                this.view = value;
                this.view.LabelExtractText_Text = string.Format("{0} SSRs are pending extraction. Chose the file containing the nucleotide sequences for which the SSR search has been conducted", this.toFlank.Count);
                this.view.ButtonStartExtraction_Enabled = false;
            }
        }

        public void ButtonChoseInputFileClick(string[] files)
        {
            this.inputFiles = files;
            // Shows one file name per line with directories stripped, e.g. {"dir/x.fa",
            // "dir/y.fa"} shows "x.fa" and "y.fa" on two lines.
            this.view.TextBoxChoseInputFile_Text = string.Join(Environment.NewLine, Array.ConvertAll(files, Path.GetFileName));
            // The output choice opens only after input files exist, which keeps the steps in
            // order.
            this.view.ButtonChoseOutputFile_Enabled = true;
            this.view.LabelExtractText_Text = string.Format("{0} SSRs are pending extraction. Chose the output file", this.toFlank.Count);
        }

        public void ButtonChoseOutputFileClick(string file)
        {
            this.outputFile = file;
            this.view.TextBoxChoseOutputFile_Text = Path.GetFileName(file);
            this.view.ButtonStartExtraction_Enabled = true;
            this.view.LabelExtractText_Text = string.Format("{0} SSRs are pending extraction. Chose the flanking mode and start the extraction", this.toFlank.Count);
        }

        /// <summary>
        /// In the fixed total mode the 5' box holds the total length and the 3' box is hidden.
        /// </summary>
        public void FlankingModeChanged(bool separateLengths)
        {
            this.view.Label5PrimeFank_Text = separateLengths ? "5' - flanking" : "Total length";
            this.view.Label3PrimeFlank_Enabled = separateLengths;
            this.view.TextBox3PrimeFlank_Visible = separateLengths;
        }

        public void ButtonStartExtractionClick(ExtractFlankingSettings settings)
        {
            settings.toFlank = this.toFlank;
            ISequenceReader<NucleotideSequence> reader = new FastaMultiFileReader_Sequence<NucleotideSequence>(this.inputFiles, new DNASequenceValidator_ATCGNYRWSKMBDHV(), false);
            // Total mode passes one total length; otherwise the 5' and 3' lengths go to a
            // different decorator constructor.
            if (settings.totalFlankMode)
            {
                reader = new SequenceReaderDecorator_ExtractFlankingSequences<NucleotideSequence>(reader, settings.toFlank, settings.totalFlankLength);
            }
            else
            {
                reader = new SequenceReaderDecorator_ExtractFlankingSequences<NucleotideSequence>(reader, settings.toFlank, settings.flank5Prime, settings.flank3Prime);
            }
            FastaWriter<NucleotideSequence> writer = new FastaWriter<NucleotideSequence>(this.outputFile);
            int count = 0;
            List<NucleotideSequence> flanked;
            // An empty batch from GetSequences is taken as the end of input and ends the loop.
            while ((flanked = reader.GetSequences()).Count > 0)
            {
                writer.WriteSequences(flanked);
                count += flanked.Count;
            }
            reader.Close();
            writer.Close();
            // Both the written count and the pending count are shown, so the user can see whether
            // every pending one was written.
            this.view.LabelExtractText_Text = string.Format("{0} of {1} SSRs have been written with their flanking sequences to {2}", count, this.toFlank.Count, this.outputFile);
        }
    }
}
