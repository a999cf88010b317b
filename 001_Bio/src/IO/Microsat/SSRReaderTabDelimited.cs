using System;
using System.Collections.Generic;
using System.IO;
using Bio.Seq;
using Bio.Repetitive.Microsat;
using Bio.IO.Repetitive.Microsat;

namespace Bio.IO.Microsat
{
    /// <summary>
    /// Tool to read Tab-Delimited-Files containing SSR-data
    /// </summary>
    public class SSRReaderTabDelimited : ISSRReader
    {
        StreamReader sr;
        readonly int bufferSize;
        bool infoReady;
        OverallInfo searchInfo;

        /// <summary>
        /// Creates a tab-delimited SSR-file-reader
        /// </summary>
        /// <param name="sr">The stream, where the SSRs are read from</param>
        /// <param name="bufferSize">The number of SSRs read with each method call</param>
        public SSRReaderTabDelimited(StreamReader sr, int bufferSize)
        {
            this.sr = sr;
            this.bufferSize = bufferSize;
        }

        /// <summary>
        /// Creates a tab-delimited file-reader with a default buffer-size of 5000 entries
        /// </summary>
        /// <param name="sr">The stream, where the SSRs are read from</param>
        public SSRReaderTabDelimited(StreamReader sr)
        {
            this.sr = sr;
            this.bufferSize = 5000;
        }

        /// <summary>
        /// Retrieves SSRs from a tab-delimited SSR-file
        /// </summary>
        /// <returns>List of at most 'bufferSize' SSRs</returns>
        public List<SSR> ReadSSRs()
        {
            List<SSR> ssrs = new List<SSR>();

            string currentLine = "";
            // Reading stops after bufferSize SSRs; totals found later are only taken in later
            // calls.
            while (ssrs.Count < bufferSize && (currentLine = sr.ReadLine()) != null)
            {
                currentLine = currentLine.Trim();
                //Empty line, column-names-line ignored
                if (currentLine == "" || currentLine.Contains("Seq_Name"))
                    continue;
                //Parse overall-file-result-info...
                else if (currentLine.StartsWith("#"))
                {
                    int i = 0;
                    string infoSubstring = "";
                    // The number after "count:" is read; "Nucleotide" is tested first so a line
                    // holding both words counts as nucleotides.
                    if (currentLine.Contains("Nucleotide"))
                    {
                        i = currentLine.IndexOf("count:") + 6;
                        infoSubstring = currentLine.Substring(i, currentLine.Length - i);
                        searchInfo.nucleotideCount = Convert.ToInt64(infoSubstring.Trim());
                        // One total line is enough to mark the info ready, even if the other total
                        // is still unread.
                        infoReady = true;
                    }
                    else if (currentLine.Contains("File"))
                    {
                        i = currentLine.IndexOf("count:") + 6;
                        infoSubstring = currentLine.Substring(i, currentLine.Length - i);
                        searchInfo.fileCount = Convert.ToInt32(infoSubstring.Trim());
                        infoReady = true;
                    }
                }
                else //An SSR!
                {
                    ssrs.Add(ParseTabDelimitedSSR(currentLine));
                }
            }
            return ssrs;
        }  

        /// <summary>
        /// Indicates, wether all general information about the search...
        /// ...have been extracted from the SSR-File
        /// </summary>
        public bool IsInfoReady { get { return infoReady; } }

        /// <summary>
        /// Returns the general information about what has been searched for in the input-sequence...
        /// ...throws ArgumentException if nothing has been read yet
        /// </summary>
        public OverallInfo ReadInfo()
        {
            // Totals come only from '#' lines already read, so call ReadInfo after IsInfoReady
            // turns true.
            if (!IsInfoReady)
                throw new ArgumentException("The overall info is not yet ready; Use the IsInfoReady property prior to the use of ReadInfo()");

            return searchInfo;
        }

        private SSR ParseTabDelimitedSSR(string toParse)
        {
            string[] ssrLine = toParse.Split('\t');
            // Exactly ten tab fields are required; a tab inside a field shifts the columns and
            // fails here.
            if (ssrLine.Length != 10)
                throw new Exception("Error during reading of Tab Delimited SSR-File.\nTabDelimited is not seccure, try the GalteVio file format instead");

            string motif = ssrLine[1];

            int startpos = Convert.ToInt32(ssrLine[3]);
            int endpos = Convert.ToInt32(ssrLine[4]);
            int lengthSSR = Convert.ToInt32(ssrLine[5]);
            int score = Convert.ToInt32(ssrLine[6]);
            int mm = Convert.ToInt32(ssrLine[7]);
            SSRSearchMode smode;
            // The mode is matched by enum name as the writer prints it; unmatched text maps to
            // Unknown.
            switch (ssrLine[8])
            {
                case "MisMatchFixedPenalty":
                    smode = SSRSearchMode.MisMatchFixedPenalty;
                    break;
                case "MisMatchVariablePenalty":
                    smode = SSRSearchMode.MisMatchVariablePenalty;
                    break;
                case "PerfectLength":
                    smode = SSRSearchMode.PerfectLength;
                    break;
                case "PerfectRepeats":
                    smode = SSRSearchMode.PerfectRepeats;
                    break;
                case "ModifiedSputnikI":
                    smode = SSRSearchMode.ModifiedSputnikI;
                    break;
                case "ModifiedSputnikII":
                    smode = SSRSearchMode.ModifiedSputnikII;
                    break;
                case "Sputnik":
                    smode = SSRSearchMode.Sputnik;
                    break;
                case "PerfectMISA":
                    smode = SSRSearchMode.PerfectMISA;
                    break;
                default:
                    smode = SSRSearchMode.Unknown;
                    break;
            }
            return new SSR(ssrLine[0], motif, SequenceFactory.GetSmallSequence(ssrLine[9]), startpos, endpos, score, mm, smode);
        }
    }
}
