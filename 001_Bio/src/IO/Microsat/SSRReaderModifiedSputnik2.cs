using System;
using System.Collections.Generic;
using System.IO;
using Bio.Repetitive.Microsat;
using Bio.IO.Repetitive.Microsat;
using Bio.Seq;

namespace Bio.IO.Microsat
{
    /// <summary>
    /// Tool to read Fasta-File containing SSR-data generated with Sputnik.
    /// </summary>
    public class SSRReaderModifiedSputnik2 : ISSRReader
    {
        StreamReader sr;
        readonly int bufferSize;
        // Fields, so an entry still pending when the buffer fills keeps its continuation lines
        // in the next call.
        private string firstLine = "";
        private string secondLine = "";
        private string sequence = "";

        private Queue<SSR> ssrs = new Queue<SSR>();

        /// <summary>
        /// Creates a SSR-reader
        /// </summary>
        /// <param name="sr">The stream, where the SSRs are read from</param>
        /// <param name="bufferSize">The number of SSRs read with each method call</param>
        public SSRReaderModifiedSputnik2(StreamReader sr, int bufferSize)
        {
            this.sr = sr;
            this.bufferSize = bufferSize;
        }
        /// <summary>
        /// Creates a SSR-reader with a default buffer-size of 5000 entries
        /// </summary>
        /// <param name="sr">The stream, where the SSRs are read from</param>
        public SSRReaderModifiedSputnik2(StreamReader sr)
        {
            this.sr = sr;
            this.bufferSize = 5000;
        }

        /// <summary>
        /// Reads SSRs from the specified StreamReader
        /// </summary>
        /// <returns>List of at most 'bufferSize' SSRs</returns>
        public List<SSR> ReadSSRs()
        {
            string currentLine = "";

            // Parsed SSRs go into a queue field, so entries beyond bufferSize stay queued for the
            // next call.
            while (ssrs.Count < bufferSize && (currentLine = sr.ReadLine()) != null)
            {
            
                currentLine = currentLine.Trim();
                if (currentLine == "")
                    continue;
                else if (currentLine.StartsWith("#"))
                {
                    continue;
                }
                else if (currentLine.Contains("nucleotide"))
                {
                    // An info line is complete only when the next one arrives, so the first line
                    // is held until a second comes or input ends.
                    if (firstLine == "")
                        firstLine = currentLine;
                    else
                        secondLine = currentLine;
                    if(secondLine != "")
                    {
                        ParseSputnikSSR(ssrs);
                        // The newer line becomes the pending one; sequence lines after it belong
                        // to it.
                        firstLine = secondLine;
                        secondLine = "";
                        sequence = "";
                    }
                }
                else
                {
                    // Untabbed continuation lines are appended to the pending entry's sequence.
                    sequence = sequence + currentLine;
                }
            }
            // The last pending line has no successor, so it is flushed here once the input ends.
            if (firstLine != "" && currentLine == null)
            {
                ParseSputnikSSR(ssrs);
                firstLine = "";
            }

            List<SSR> retValue = new List<SSR>(bufferSize);
            // At most bufferSize entries are taken out; the rest stay queued.
            for (int i = 0; i < bufferSize; i++)
            {
                if (ssrs.Count > 0)
                    retValue.Add(ssrs.Dequeue());
            }

            return retValue;
        }

        /// <summary>
        /// Indicates, whether the reader has extracted general information about the search from the file
        /// </summary>
        public bool IsInfoReady { get { return false; } }

        /// <summary>
        /// Returns general information about the search, as far as Sputnik provides this information (--> None)
        /// </summary>
        public OverallInfo ReadInfo()
        {
            OverallInfo info;
            info.fileCount = 0;
            info.nucleotideCount = 0;
            return info;
        }
        private void ParseSputnikSSR(Queue<SSR> ssrs)
        {
            // Fields are tab separated as the writer emits: name, type, start, end, length, score,
            // motif, sequence.
            string[] parsedFirstLine = this.firstLine.Split('\t');
            string motif = parsedFirstLine[6];

            SequenceCharacterKind chars = NucleotideSeq.GetSequenceCharacterKind(motif);
            if(chars != SequenceCharacterKind.ATCG)
            {
                // Motifs with special characters are dropped without error.
                return;
            }
            
            int score = Convert.ToInt32(parsedFirstLine[5]);
            int start = Convert.ToInt32(parsedFirstLine[2]);
            int end = Convert.ToInt32(parsedFirstLine[3]);
            int length = Convert.ToInt32(parsedFirstLine[4]);
            // Continuation lines are appended to the sequence column before the sequence is built.
            parsedFirstLine[7] = parsedFirstLine[7] + sequence;
            int mismatches = (length - motif.Length - score) / 6;

            ssrs.Enqueue(new SSR(parsedFirstLine[0], motif, SequenceFactory.GetSmallSequence(parsedFirstLine[7]), start, end, score + motif.Length, mismatches, SSRSearchMode.ModifiedSputnikII));

            // Clearing the pending line keeps the end-of-input flush from parsing it twice.
            this.firstLine = "";
            sequence = "";
        } 
    }
}
