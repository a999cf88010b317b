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
    public class SSRReaderModifiedSputnik1 : ISSRReader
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
        public SSRReaderModifiedSputnik1(StreamReader sr, int bufferSize)
        {
            this.sr = sr;
            this.bufferSize = bufferSize;
            this.nameOfSequence = "";
        }
        /// <summary>
        /// Creates a SSR-reader with a default buffer-size of 5000 entries
        /// </summary>
        /// <param name="sr">The stream, where the SSRs are read from</param>
        public SSRReaderModifiedSputnik1(StreamReader sr)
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
            // Same batching as the plain Sputnik reader: the entry name persists in a field across
            // calls.
            while (ssrs.Count < bufferSize && (currentLine = sr.ReadLine()) != null)
            {
                //reading new SSR (FASTA-Information)?
                currentLine = currentLine.Trim();
                if (currentLine == "")
                    continue;
                else if (currentLine.StartsWith(">"))
                {
                    //If we read a new SSR-Entry in the file, we have to finish the current one...
                    if (nameOfSequence != "" && SSRsequenze != "" && readinfo != "")
                    {
                        // A '>' line completes the pending entry only if name, info line and
                        // sequence are all set.
                        ParseSputnikSSR(ssrs, nameOfSequence, readinfo, SSRsequenze, ignoreSpecialChars);

                        nameOfSequence = "";
                        SSRsequenze = "";
                        readinfo = "";
                    }
                    // The name is the header line without its '>'.
                    nameOfSequence = currentLine.Substring(1, currentLine.Length - 1);
                }
                else if (currentLine.Contains("nucleotide")) //Line defines the type
                {
                    //If we've already read some characteristics for an SSR, but no nucleotide-sequence, 
                    //we're obviously looking an at SSRs-List-File...
                    if (nameOfSequence != "" && SSRsequenze != "" && readinfo != "")
                    {
                        // A second info line under one header closes the previous repeat while the
                        // name stays.
                        ParseSputnikSSR(ssrs, nameOfSequence, readinfo, SSRsequenze, ignoreSpecialChars);
                        SSRsequenze = "";
                        readinfo = "";
                    }
                    readinfo = currentLine;
                }
                else //We just add the current line...
                {
                    // Wrapped sequence lines are joined without separators.
                    SSRsequenze += currentLine;
                }
            }
            // The final entry has no closing header, so it is parsed here.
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
            // In this format the motif is written after "unit" at the end of the info line, not
            // taken from the sequence.
            int j = sputnikInfo.IndexOf("unit") + 4;
            string infoSubstring = sputnikInfo.Substring(j, sputnikInfo.Length - j);
            string motif = infoSubstring.Trim();
            SequenceCharacterKind motifChars = NucleotideSeq.GetSequenceCharacterKind(motif);
            // Motifs with special characters are skipped while ignoreSpecialChars is true.
            if (motifChars != SequenceCharacterKind.ATCG)
            {
                if (ignoreSpecialChars)
                    return;
            }
            if (motifChars != SequenceCharacterKind.ATCG && !ignoreSpecialChars)
                throw new Exception("SSR obtained from Sputnik contains invalid characters");

            j = sputnikInfo.IndexOf("length") + 6;
            infoSubstring = sputnikInfo.Substring(j, sputnikInfo.IndexOf("score") - j);
            int lengthOfSSR = Convert.ToInt32(infoSubstring.Trim());

            j = sputnikInfo.IndexOf("score") + 5;
            // The score ends where "unit" starts, since the motif follows it.
            infoSubstring = sputnikInfo.Substring(j, sputnikInfo.IndexOf("unit") - j);
            int score = Convert.ToInt32(infoSubstring.Trim());

            // "tide" + 4 starts just after "nucleotide", where the start position begins.
            j = sputnikInfo.IndexOf("tide") + 4;
            infoSubstring = sputnikInfo.Substring(j, sputnikInfo.IndexOf(":") - j);
            int startPos = Convert.ToInt32(infoSubstring.Trim());

            j = sputnikInfo.IndexOf(":") + 1;
            infoSubstring = sputnikInfo.Substring(j, sputnikInfo.IndexOf("-") - j);
            int endPos = Convert.ToInt32(infoSubstring.Trim());

          
            // Each mismatch costs 6 score points: length 30, motif 2, score 16 gives 2.
            int mismatches = (SSRsequenze.Length - motif.Length - score)/6;
            // The stored score adds the motif length back, matching the writer, which subtracts
            // it.
            ssrList.Add(new SSR(fastaName, motif, SequenceFactory.GetSmallSequence(SSRsequenze), startPos, endPos, score + motif.Length, mismatches, SSRSearchMode.ModifiedSputnikI));
        }
    }
}
