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
    public class SSRReaderSputnik : ISSRReader
    {
        StreamReader sr;
        readonly int bufferSize;
        string nameOfSequence;
        // A field, so an info line read just before the buffer fills still heads its repeat in the
        // next call.
        string readinfo = ""; //Things like "di-nucleotide" (---> Marks new SSR-entry in the fasta-file!)

        /// <summary>
        /// Creates a SSR-reader
        /// </summary>
        /// <param name="sr">The stream, where the SSRs are read from</param>
        /// <param name="bufferSize">The number of SSRs read with each method call</param>
        public SSRReaderSputnik(StreamReader sr, int bufferSize)
        {
            this.sr = sr;
            this.bufferSize = bufferSize;
            this.nameOfSequence = "";
        }
        /// <summary>
        /// Creates a SSR-reader with a default buffer-size of 5000 entries
        /// </summary>
        /// <param name="sr">The stream, where the SSRs are read from</param>
        public SSRReaderSputnik(StreamReader sr)
        {
            this.sr = sr;
            this.bufferSize = 5000;
            this.nameOfSequence = "";
        }

        /// <summary>
        /// Reads SSRs from the specified StreamReader
        /// </summary>
        /// <returns>List of the SSRs read</returns>
        public List<SSR> ReadSSRs()
        {
            bool ignoreSpecialChars = true;

            List<SSR> ssrs = new List<SSR>();

            string currentLine = "";

            string SSRsequenze = "";
            // The loop stops once bufferSize SSRs are collected, so the lines of the next entry
            // stay unread; nameOfSequence is a field so a header read in one call carries into the
            // next.
            while (ssrs.Count < bufferSize && (currentLine = sr.ReadLine()) != null)
            {
                //reading new SSR (FASTA-Information)?
                currentLine = currentLine.Trim();
                // Blank lines are skipped and never end an entry.
                if (currentLine == "")
                    continue;
                else if (currentLine.StartsWith(">"))
                {
                    //If we read a new SSR-Entry in the file, we have to finish the current one...
                    if (nameOfSequence != "" && SSRsequenze != "" && readinfo != "")
                    {
                        // A '>' line closes the previous entry; it is parsed only when name, info
                        // line and sequence are all present.
                        ParseSputnikSSR(ssrs, nameOfSequence, readinfo, SSRsequenze, ignoreSpecialChars);

                        nameOfSequence = "";
                        SSRsequenze = "";
                        readinfo = "";
                    }
                    // The header name is everything after the leading '>'.
                    nameOfSequence = currentLine.Substring(1, currentLine.Length - 1);
                }
                else if (currentLine.Contains("nucleotide")) //Line defines the type
                {
                    //If we've already read some characteristics for an SSR, but no nucleotide-sequence, 
                    //we're obviously looking an at SSRs-List-File...
                    if (nameOfSequence != "" && SSRsequenze != "" && readinfo != "")
                    {
                        // A second info line under the same header closes the previous repeat but
                        // keeps the name, so several repeats can share one header.
                        ParseSputnikSSR(ssrs, nameOfSequence, readinfo, SSRsequenze, ignoreSpecialChars);
                        SSRsequenze = "";
                        readinfo = "";
                    }
                    readinfo = currentLine;
                }
                else //We just add the current line...
                {
                    // Sequence lines are trimmed and joined with no separator, so wrapped
                    // sequences are rebuilt in one piece.
                    SSRsequenze += currentLine;
                }
            }
            // The last entry has no following header to close it, so it is parsed here once the
            // stream ends or the buffer fills.
            if (nameOfSequence != "" && SSRsequenze != "" && readinfo != "")
            {
                ParseSputnikSSR(ssrs, nameOfSequence, readinfo, SSRsequenze, ignoreSpecialChars);
                nameOfSequence = "";
            }
            return ssrs;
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
        private static void ParseSputnikSSR(List<SSR> ssrList, string fastaName, string sputnikInfo, string SSRsequenze, bool ignoreSpecialChars)
        {
            // The text before "nucleotide" selects the motif length; "single " keeps its trailing
            // space to match the writer's output.
            string repeatType = sputnikInfo.Substring(0, sputnikInfo.IndexOf("nucleotide"));
            int motifLength = 0;
            switch (repeatType)
            {
                case "single ":
                    motifLength = 1;
                    break;
                case "di":
                    motifLength = 2;
                    break;
                case "tri":
                    motifLength = 3;
                    break;
                case "tetra":
                    motifLength = 4;
                    break;
                case "penta":
                    motifLength = 5;
                    break;
                case "hexa":
                    motifLength = 6;
                    break;
            }
            // The motif is taken as the first motifLength characters of the repeat sequence.
            string motif = SSRsequenze.Substring(0, motifLength);
            SequenceCharacterKind motifChars = NucleotideSeq.GetSequenceCharacterKind(motif);
            // Motifs with special characters are dropped silently while ignoreSpecialChars is
            // true.
            if (motifChars != SequenceCharacterKind.ATCG)
            {
                if (ignoreSpecialChars)
                    return;
            }
            if (motifChars != SequenceCharacterKind.ATCG && !ignoreSpecialChars)
                throw new Exception("SSR obtained from Sputnik contains invalid characters");
            // Each field is cut from the info line by a keyword offset, e.g. "length" + 6 starts
            // just after that word; "tide" finds the end of "nucleotide" before the start
            // position.
            int j = sputnikInfo.IndexOf("length") + 6;
            string infoSubstring = sputnikInfo.Substring(j, sputnikInfo.IndexOf("score") - j);
            int lengthOfSSR = Convert.ToInt32(infoSubstring.Trim());

            j = sputnikInfo.IndexOf("score") + 5;
            infoSubstring = sputnikInfo.Substring(j, sputnikInfo.Length - j);
            int score = Convert.ToInt32(infoSubstring.Trim());

            j = sputnikInfo.IndexOf("tide") + 4;
            infoSubstring = sputnikInfo.Substring(j, sputnikInfo.IndexOf(":") - j);
            int startPos = Convert.ToInt32(infoSubstring.Trim());

            j = sputnikInfo.IndexOf(":") + 1;
            infoSubstring = sputnikInfo.Substring(j, sputnikInfo.IndexOf("-") - j);
            int endPos = Convert.ToInt32(infoSubstring.Trim());

            // Each mismatch is taken to cost 6 score points: length 30, motif 2, score 16 gives
            // (30-2-16)/6 = 2.
            int mismatches = (SSRsequenze.Length - motif.Length - score) / 6;
            ssrList.Add(new SSR(fastaName, motif, SequenceFactory.GetSmallSequence(SSRsequenze), startPos, endPos, score, mismatches, SSRSearchMode.Sputnik));
        }
    }
}
