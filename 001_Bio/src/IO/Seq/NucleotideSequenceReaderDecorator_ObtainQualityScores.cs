/*
 * Wraps another reader and attaches quality scores to each batch it returns. For every batch it
 * indexes the sequences by name. It then reads each quality file from the start with a
 * QualityFileReader and sets QualitySequence on every sequence whose name matches a quality
 * record. Unless ignoreEmptyQuality is set, a sequence left without quality scores makes the call
 * throw. The quality files are scanned in full on every call, so the cost grows with the number of
 * batches times the size of those files.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Bio.IO.Seq
{
    public class NucleotideSequenceReaderDecorator_ObtainQualityScores<TNucleotideSequence> : ISequenceReader<TNucleotideSequence>
        
        where TNucleotideSequence : Bio.Seq.INucleotideSequence
    {
        #region members
        private ISequenceReader<TNucleotideSequence> reader;
        private string[] qualFiles;
        /// <summary>
        /// Passed on to QualityFileReader as its buffer size; when not set, its default of 5000.
        /// </summary>
        private int bufferQualityFiles = 5000;
        /// <summary>
        /// False unless set by the third constructor, so by default every sequence must find its
        /// quality scores.
        /// </summary>
        private bool ignoreEmptyQuality;
        #endregion

        #region constructors
        public NucleotideSequenceReaderDecorator_ObtainQualityScores(ISequenceReader<TNucleotideSequence> reader, string[] qualityFiles)
        {
            this.reader = reader;
            this.qualFiles = qualityFiles;
        }
        public NucleotideSequenceReaderDecorator_ObtainQualityScores(ISequenceReader<TNucleotideSequence> reader, string[] qualityFiles, int bufferQualityFiles)
        {
            this.reader = reader;
            this.qualFiles = qualityFiles;
            this.bufferQualityFiles = bufferQualityFiles;
        }
        public NucleotideSequenceReaderDecorator_ObtainQualityScores(ISequenceReader<TNucleotideSequence> reader, string[] qualityFiles, int bufferQualityFiles, bool ignoreEmptyQuality)
        {
            this.reader = reader;
            this.qualFiles = qualityFiles;
            this.bufferQualityFiles = bufferQualityFiles;
            this.ignoreEmptyQuality = ignoreEmptyQuality;
        }
        #endregion constructors

        #region ISequenceReader Members
        public List<TNucleotideSequence> GetSequences()
        {
            List<TNucleotideSequence> result = reader.GetSequences();
            // Names need only be unique within one batch; the same name in two batches is not
            // checked.
            Dictionary<string, TNucleotideSequence> dict = new Dictionary<string, TNucleotideSequence>(result.Count);
            foreach (TNucleotideSequence item in result)
            {
                if (!dict.ContainsKey(item.Name))
                {
                    dict.Add(item.Name, item);
                }
                else
                {
                    throw new InvalidDataException("No two fasta sequences are permited to share the same name (fasta ID)");
                }
            }

            // Runs even for an empty batch, so the final, empty call still reads every quality
            // file.
            for (int i = 0; i < qualFiles.Length; i++)
            {
                // Disposed at the end of each pass, also when reading the file throws.
                using StreamReader qualSreader = new StreamReader(qualFiles[i], Encoding.ASCII);
                QualityFileReader qulityfileReader = new QualityFileReader(qualSreader, this.bufferQualityFiles);
                List<Bio.Seq.QualitySequence> sequencesBuffer;
                while ((sequencesBuffer = qulityfileReader.GetSequences()).Count > 0)
                {
                    foreach (Bio.Seq.QualitySequence qseq in sequencesBuffer)
                    {
                        // Quality records with no matching name are ignored. If a name appears
                        // again, in this file or a later one, the record read last replaces the
                        // earlier one.
                        if (dict.ContainsKey(qseq.Name))
                        {
                            TNucleotideSequence toset = dict[qseq.Name];
                            toset.QualitySequence = qseq;
                        }
                    }
                }
                sequencesBuffer.Clear();
                qualSreader.Close();
            }

            // Example: for a batch named a and b and a quality file holding only a, this throws
            // for b when ignoreEmptyQuality is false; when it is true, b is returned with a null
            // QualitySequence.
            if (!this.ignoreEmptyQuality)
            {
                foreach (TNucleotideSequence seq in result)
                {
                    if (seq.QualitySequence == null)
                    {
                        throw new System.ArgumentNullException("QualitySequence", String.Format("Quality sequence of {0} is empty; Make sure that the quality sequence IDs and the fasta IDs are identical", seq.Name));
                    }
                }
            }
            // Returns the inner reader's list, with its items changed in place.
            return result;
        }

        #endregion ISequenceReader members
        #region ISimpleSequenceReader Members

        /// <summary>
        /// Forwarded, so the inner reader builds its sequences from this prototype.
        /// </summary>
        public Bio.Seq.ISequence SequencePrototype
        {
            get
            {
                return this.reader.SequencePrototype;
            }
            set
            {
                this.reader.SequencePrototype = value;
            }
        }
        #endregion
        #region IDisposable Members
        /// <summary>
        /// closes the reader
        /// </summary>
        public void Close()
        {
            this.reader.Close();
        }
        #endregion
    }
}
