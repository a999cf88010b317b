using System;
using System.Collections.Generic;
using System.IO;
using Bio.Repetitive.Microsat;
using Bio.Seq;

namespace Bio.IO.Repetitive.Microsat
{
    /// <summary>
    /// Class to read a file in the GalteVio format.
    /// </summary>
    /// <example>
    /// 
    /// C# Code
    ///
    /// <code>
    /// class Example
    /// {
    ///     static void Main(string[] args)
    ///     {
    ///      StreamReader sr = new StreamReader("C:\\TEST.txt"); //the file containing the saved SSRs
    ///      SSRReaderGalteVio srsk = new SSRReaderGalteVio(sr); //create a new SSRReaderGalteVio object over this file
    ///
    ///      List(SSR) ssrs = srsk.ReadSSRs(); //read all SSRS in the file
    /// 
    ///       //Display the SSRs to the console out
    ///       for(int a = 0; a &lt; ssrs.Count; a++) 
    ///       {
    ///          Console.WriteLine(ssrs[a].ToString() + Environment.NewLine);
    ///       }
    /// 
    ///       //Write a blank line and the overall info (obtained from the file) to the console
    ///        Console.WriteLine(Environment.NewLine);
    ///        Console.WriteLine(srsk.ReadInfo());
    /// 
    ///        sr.Close();
    ///       }
    ///    }
    ///  </code>
    ///  
    ///  VB Code
    ///
    /// <code>
    ///Module Module1
    ///
    ///    Sub Main()
    ///       Dim sr As New StreamReader("C:\TEST.txt")
    ///        Dim SRR As New SSRReaderGalteVio(sr) 'create a new SSRReaderGalteVio object over this file
    ///
    ///        Dim SSRs As List(Of SSR) = SRR.ReadSSRs() 'read all SSRS in the file
    ///
    ///        'Display the SSRs to the console out
    ///        For a As Integer = 0 To SSRs.Count - 1 Step 1
    ///            Console.WriteLine(SSRs(a).ToString() + vbNewLine)
    ///        Next
    ///
    ///        'Write a blank line and the overall info (obtained from the file) to the console
    ///        Console.WriteLine(vbNewLine)
    ///        Dim info As OverallInfo = SRR.ReadInfo()
    ///        Console.WriteLine(vbNewLine + "There was {0} nucleotides in {1} files", info.nucleotideCount, info.fileCount)
    ///
    ///        sr.Close()
    ///    End Sub
    ///
    ///End Module
    /// </code>
    /// </example>
    public class SSRReaderGalteVio : ISSRReader
    {
        private StreamReader sr;
        private bool infoReady = false;
        private readonly int bufferSize;
        private OverallInfo searchInfo;

        /// <summary>
        /// Kept as a field, so a sequence name read near the end of one batch carries over to the
        /// next ReadSSRs call.
        /// </summary>
        private string nameOfSequence;

        /// <summary>
        /// Create a new SSRReader
        /// </summary>
        /// <param name="sr">The streamreader object to read the file</param>
        /// <param name="bufferSize">The maximum number of SSRs you want to read</param>
        public SSRReaderGalteVio(StreamReader sr, int bufferSize)
        {
            this.sr = sr;
            this.bufferSize = bufferSize;
            this.nameOfSequence = "";
        }

        /// <summary>
        /// Create a new SSRReader to read the file with the specified streamreader with buffersize 5000
        /// </summary>
        /// <param name="sr">The streamreader object to read the file</param>
        public SSRReaderGalteVio(StreamReader sr)
        {
            this.sr = sr;
            bufferSize = 5000;
            this.nameOfSequence = "";
        }


        /// <summary>
        /// Read a list of SSR
        /// </summary>
        /// <returns></returns>
        public List<SSR> ReadSSRs()
        {
            List<SSR> returnList = new List<SSR>();

            //Read all SSRs from file using given buffer size from file
            string readLine = "";
            // The "Motif ... - Search Mode:" line for the current SSR; it is parsed only once the
            // next ">" header or the end of the batch is reached.
            string galteVioInfo = "";
            string mainInfo = "";
            // The buffer limit is checked only against SSRs already added, and an SSR is added
            // only when the next header arrives, so a batch can end with a partly collected SSR.
            while(returnList.Count < bufferSize && (readLine = sr.ReadLine()) != null)
            {
                //Trim read line
                readLine = readLine.Trim();
                //Check readLine, because it is anything interesting
                if (readLine != "")
                {
                    //Check if the readLine is the beginning of a new SSR
                    if (readLine.StartsWith(">"))
                    {
                        // An SSR is completed only when its name, info line and sequence are all
                        // present; missing parts mean the collected lines are carried forward.
                        if (nameOfSequence != "" && mainInfo != "" && galteVioInfo != "")
                        {
                            ParseGalteVioSSR(returnList, nameOfSequence, galteVioInfo, mainInfo);
                            nameOfSequence = "";
                            mainInfo = "";
                            galteVioInfo = "";
                        }
                        // Drops the leading ">"; a header of just ">" leaves an empty name, so
                        // that record is never emitted.
                        nameOfSequence = readLine.Substring(1, readLine.Length - 1);
                    }
                    else if (readLine.Contains("Motif"))
                    {
                        // Any line containing "Motif" is treated as the info line, even if it
                        // appears inside a header or sequence position.
                        galteVioInfo = readLine;
                    }                
                    else if (readLine.StartsWith("#")) //read the OverallInfo data
                    {
                        int indexLength = 0;
                        string substr = "";

                        if (readLine.Contains("Nucleotide"))
                        {
                            indexLength = readLine.IndexOf("count:") + 6;
                            substr = readLine.Substring(indexLength, readLine.Length - indexLength);
                            searchInfo.nucleotideCount = Convert.ToInt64(substr.Trim());
                            infoReady = true;
                        }
                        else if (readLine.Contains("File"))
                        {
                            indexLength = readLine.IndexOf("count:") + 6;
                            substr = readLine.Substring(indexLength, readLine.Length - indexLength);
                            searchInfo.fileCount = Convert.ToInt32(substr.Trim());
                            infoReady = true;
                        }
                    }
                    else
                    {
                        // Every other line is appended without separators, so a sequence wrapped
                        // over several lines is joined back together.
                        mainInfo += readLine;
                    }
                }
            }
            // Flushes the last SSR of the batch; mainInfo and galteVioInfo are locals, so a partial
            // record still pending at the buffer limit is lost.
            if (nameOfSequence != "" && mainInfo != "" && galteVioInfo != "")
            {
                ParseGalteVioSSR(returnList, nameOfSequence, galteVioInfo, mainInfo);
                nameOfSequence = "";
            }
            return returnList;

        }

        /// <summary>
        /// Expects the info fields in this fixed order: Motif, SSR start, SSR end, Total length,
        /// Score, Mismatches, Search Mode. Each value is cut between its label and the next label.
        /// </summary>
        private void ParseGalteVioSSR(List<SSR> ssrs, string nameOfSequence, string galteVioInfo, string ssrSequence)
        {
            //get motif
            int indexOfBegin = galteVioInfo.IndexOf("Motif:") + 6;
            string substr = galteVioInfo.Substring(indexOfBegin, galteVioInfo.IndexOf("- SSR start:") - indexOfBegin);
            string motif = substr.Trim();
            SequenceCharacterKind motifChars = NucleotideSequenceUtility.GetSequenceCharacterKind(motif);
            if(motifChars != SequenceCharacterKind.ATCG)
            {
                // SSRs whose motif is not purely nucleotides are dropped silently.
                return;
            }

            //get SSR start
            indexOfBegin = galteVioInfo.IndexOf("- SSR start:") + 12;
            // The offsets 12, 10, 15, 8, 13 and 14 below are the lengths of the labels being
            // skipped; for example, "- SSR start:" has 12 characters.
            substr = galteVioInfo.Substring(indexOfBegin, galteVioInfo.IndexOf("- SSR end:") - indexOfBegin);
            int start = Convert.ToInt32(substr.Trim());

            //get SSR end
            indexOfBegin = galteVioInfo.IndexOf("- SSR end:") + 10;
            substr = galteVioInfo.Substring(indexOfBegin, galteVioInfo.IndexOf("- Total length:") - indexOfBegin);
            int end = Convert.ToInt32(substr.Trim());

            //get SSR total length
            indexOfBegin = galteVioInfo.IndexOf("- Total length:") + 15;
            substr = galteVioInfo.Substring(indexOfBegin, galteVioInfo.IndexOf("- Score:") - indexOfBegin);
            // The total length is parsed, which checks that it is numeric, but it is not passed to
            // the SSR.
            int length = Convert.ToInt32(substr.Trim());
            //get score
            indexOfBegin = galteVioInfo.IndexOf("- Score:") + 8;
            substr = galteVioInfo.Substring(indexOfBegin, galteVioInfo.IndexOf("- Mismatches:") - indexOfBegin);
            int score = Convert.ToInt32(substr.Trim());
            //get mismatches
            indexOfBegin = galteVioInfo.IndexOf("- Mismatches:") + 13;
            substr = galteVioInfo.Substring(indexOfBegin, galteVioInfo.IndexOf("- Search Mode:") - indexOfBegin);
            int mismatches = Convert.ToInt32(substr.Trim());
            //get search mode
            indexOfBegin = galteVioInfo.IndexOf("- Search Mode:") + 14;
            substr = galteVioInfo.Substring(indexOfBegin, galteVioInfo.Length - indexOfBegin);
            string substrTrim = substr.Trim();
            SSRSearchMode searchMode;
            switch (substrTrim)
            {
                case "MisMatchFixedPenalty":
                    searchMode = SSRSearchMode.MisMatchFixedPenalty;
                    break;
                case "MisMatchVariablePenalty":
                    searchMode = SSRSearchMode.MisMatchVariablePenalty;
                    break;
                case "PerfectLength":
                    searchMode = SSRSearchMode.PerfectLength;
                    break;
                case "PerfectRepeats":
                    searchMode = SSRSearchMode.PerfectRepeats;
                    break;
                case "PerfectMISA":
                    searchMode = SSRSearchMode.PerfectMISA;
                    break;
                case "ModifiedSputnikI":
                    searchMode = SSRSearchMode.ModifiedSputnikI;
                    break;
                case "ModifiedSputnikII":
                    searchMode = SSRSearchMode.ModifiedSputnikII;
                    break;
                case "Sputnik":
                    searchMode = SSRSearchMode.Sputnik;
                    break;
                default:
                    // A mode name not listed here is kept as Unknown instead of failing.
                    searchMode = SSRSearchMode.Unknown;
                    break;
            }
            ssrs.Add(new SSR(nameOfSequence, motif, SequenceFactory.GetSmallSequence(ssrSequence), start, end, score, mismatches, searchMode));
        }

        /// <summary>
        /// Gets a value indicating if the OverallInfo is ready to retrieve
        /// </summary>
        public bool IsInfoReady
        {
            get { return infoReady; }
        }

        /// <summary>
        /// Read the OverallInfo
        /// </summary>
        /// <returns></returns>
        public OverallInfo ReadInfo()
        {
            if (!IsInfoReady)
            {
                throw new ArgumentException("The overall info is not yet ready; Use the IsInfoReady property prior to the use of ReadInfo()");
            }
            return this.searchInfo;
        }            
    }
}
