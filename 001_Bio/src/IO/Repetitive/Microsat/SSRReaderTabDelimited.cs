using System;
using System.Collections.Generic;
using System.IO;
using Bio.Repetitive.Microsat;
using Bio.Seq;

namespace Bio.IO.Repetitive.Microsat
{
    /// <summary>
    /// Class to read a Tab separated file containing prior computated SSRs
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
    ///      SSRReaderTabDelimited srtd = new SSRReaderTabDelimited(sr); //create a new SSRReaderTabDelimited object over this file
    ///
    ///      List(SSR) ssrs = srtd.ReadSSRs(); //read all SSRS in the file
    /// 
    ///       //Display the SSRs to the console out
    ///       for(int a = 0; a &lt; ssrs.Count; a++) 
    ///       {
    ///          Console.WriteLine(ssrs[a].ToString() + Environment.NewLine);
    ///       }
    /// 
    ///       //Write a blank line and the overall info (obtained from the file) to the console
    ///        Console.WriteLine(Environment.NewLine);
    ///        Console.WriteLine(srtd.ReadInfo());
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
    ///       Dim SRS As New SSRReaderTabDelimited(sr)  'create a new SSRReaderTabDelimited object over this file
    ///
    ///        Dim SSRs As List(Of SSR) = SRS.ReadSSRs() 'read all SSRS in the file
    ///
    ///        'Display the SSRs to the console out
    ///        For a As Integer = 0 To SSRs.Count - 1 Step 1
    ///            Console.WriteLine(SSRs(a).ToString() + vbNewLine)
    ///        Next
    ///
    ///        'Write a blank line and the overall info (obtained from the file) to the console
    ///        Console.WriteLine(vbNewLine)
    ///        Dim info As OverallInfo = SRS.ReadInfo()
    ///        Console.WriteLine(vbNewLine + "There was {0} nucleotides in {1} files", info.nucleotideCount, info.fileCount)
    ///
    ///        sr.Close()
    ///    End Sub
    ///
    ///End Module
    /// </code>
    /// </example>
    public class SSRReaderTabDelimited : ISSRReader
    {
        private StreamReader sr;
        private readonly int bufferSize;
        private bool infoReady;
        private OverallInfo searchInfo;

        /// <summary>
        /// Create a new SSRReader
        /// </summary>
       /// <param name="sr">The streamreader object to read the file</param>
        /// <param name="bufferSize">The maximum number of SSRs you want to read</param>
        public SSRReaderTabDelimited(StreamReader sr, int bufferSize)
        {
            this.sr = sr;
            this.bufferSize = bufferSize;
        }

        /// <summary>
        /// Create a new SSRReader to read the file with the specified streamreader with buffersize 5000
        /// </summary>
        /// <param name="sr">The streamreader object to read the file</param>
        public SSRReaderTabDelimited(StreamReader sr)
        {
            this.sr = sr;
            bufferSize = 5000;
        }
              

        /// <summary>
        /// Read a list of SSR
        /// </summary>
        /// <returns></returns>
        public List<SSR> ReadSSRs()
        {
            List<SSR> returnList = new List<SSR>();
            //Read all SSRS from file using give buffer size
            string readLine = "";
            // Stops once bufferSize rows have been taken; the info lines at the end are seen only
            // by the call that reads past the last row.
            while (returnList.Count < bufferSize && (readLine = sr.ReadLine()) != null)
            {
                //Trim the read line
                readLine = readLine.Trim();

                //Check readLine, because it is anything interesting
                if (readLine != "" && !readLine.Contains("Seq_Name"))
                {
                    if (readLine.StartsWith("#")) //read the OverallInfo data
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
                        returnList.Add(ParseTabDelimitedSSR(readLine));
                    }
                }
            }

            return returnList;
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

        /// <summary>
        /// Create an SSR from a line of a Tab-delimited file 
        /// </summary>
        /// <param name="toParse">The line to use</param>
        /// <returns></returns>
        private SSR ParseTabDelimitedSSR(string toParse)
        {
            string[] parsedString = toParse.Split('\t');

            // Rows must have exactly ten tab fields, so a tab inside a motif or sequence field
            // makes the row fail.
            if (parsedString.Length != 10)
            {
                throw new Exception("Error during reading of Tab Delimited SSR-File.\nTabDelimited is not seccure, try the GalteVio file format instead");
            }

            string motif = parsedString[1];
            int start = Convert.ToInt32(parsedString[3]);
            int end = Convert.ToInt32(parsedString[4]);
            // The length column is parsed, which checks that it is numeric, but it is not passed
            // to the SSR; field 2, the standardised motif, is ignored.
            int length = Convert.ToInt32(parsedString[5]);
            int score = Convert.ToInt32(parsedString[6]);
            int mismatches = Convert.ToInt32(parsedString[7]);
            string modeString = parsedString[8];
            SSRSearchMode searchMode;
            switch (modeString)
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
                case "ModifiedSputnikI":
                    searchMode = SSRSearchMode.ModifiedSputnikI;
                    break;
                case "ModifiedSputnikII":
                    searchMode = SSRSearchMode.ModifiedSputnikII;
                    break;
                case "Sputnik":
                    searchMode = SSRSearchMode.Sputnik;
                    break;
                case "PerfectMISA":
                    searchMode = SSRSearchMode.PerfectMISA;
                    break;
                default:
                    searchMode = SSRSearchMode.Unknown;
                    break;
            }
            return new SSR(parsedString[0], motif, SequenceFactory.GetSmallSequence(parsedString[9]), start, end, score, mismatches, searchMode);
        }
    }
}
