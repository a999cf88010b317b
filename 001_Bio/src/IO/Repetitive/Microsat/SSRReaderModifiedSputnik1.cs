using System;
using System.Collections.Generic;
using System.IO;
using Bio.Repetitive.Microsat;
using Bio.Seq;

namespace Bio.IO.Repetitive.Microsat
{
    /// <summary>
    /// Class to read a file resulting from a microsatellite search by the modified Sputnik (mode 1) program.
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
    ///      SSRReaderModifiedSputnik1 srtd = new SSRReaderModifiedSputnik1(sr); //create a new SSRReaderModifiedSputnik1 object over this file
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
    ///       Dim SRS As New SSRReaderModifiedSputnik1(sr)  'create a new SSRReaderModifiedSputnik1 object over this file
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
    public class SSRReaderModifiedSputnik1 : ISSRReader
    {
        private StreamReader sr;

        private readonly int bufferSize;

        private string nameOfSequence = "";

        // A field, so an info line read just before the buffer fills still heads its repeat in the
        // next call.
        private string secondLineInfo = "";

        /// <summary>
        /// Create a new SSRReader
        /// </summary>
        /// <param name="sr">The streamreader object to read the file</param>
        /// <param name="bufferSize">The maximum number of SSRs you want to read</param>
        public SSRReaderModifiedSputnik1(StreamReader sr, int bufferSize)
        {
            this.sr = sr;
            this.bufferSize = bufferSize;
            this.nameOfSequence = "";
        }

        /// <summary>
        /// Create a new SSRReader to read the file with the specified streamreader with buffersize 5000
        /// </summary>
        /// <param name="sr">The streamreader object to read the file</param>
        public SSRReaderModifiedSputnik1(StreamReader sr)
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
            // Fixed to true, so invalid motifs are skipped and the throw below is not reached.
            bool ignoreInvalid = true; //ignore the SSR if it includes invalid nucleotides
            List<SSR> returnList = new List<SSR>();

            //Read all SSRs from file using given buffer size from file
            string readLine = "";
            string sequence = "";
            while (returnList.Count < bufferSize && (readLine = sr.ReadLine()) != null)
            {
                //Trim read line
                readLine = readLine.Trim();
                //Check readLine, because it is anything interesting
                if (readLine != "")
                {
                    //Check if the readLine is the beginning of a new SSR
                    if(readLine.StartsWith(">"))
                    {
                        if (nameOfSequence != "" && sequence != "" && secondLineInfo != "")
                        {
                            ParseSputnikSSR(returnList, nameOfSequence, secondLineInfo, sequence, ignoreInvalid);
                            nameOfSequence = "";
                            sequence = "";
                            secondLineInfo = "";
                        }
                        nameOfSequence = readLine.Substring(1, readLine.Length - 1);
                    }
                    else if (readLine.Contains("nucleotide"))
                    {
                        if (nameOfSequence != "" && sequence != "" && secondLineInfo != "")
                        {
                            ParseSputnikSSR(returnList, nameOfSequence, secondLineInfo, sequence, ignoreInvalid);
                            sequence = "";
                            secondLineInfo = "";
                        }
                        secondLineInfo = readLine;
                    }                    
                    else
                    {
                        sequence += readLine;
                    }
                }
            }
            if (nameOfSequence != "" && sequence != "" && secondLineInfo != "")
            {
                ParseSputnikSSR(returnList, nameOfSequence, secondLineInfo, sequence, ignoreInvalid);
                nameOfSequence = "";
            }
            return returnList;
        }

        /// <summary>
        /// Gets a value indicating if the OverallInfo is ready to retrieve
        /// </summary>
        public bool IsInfoReady
        {
            get { return false; }
        }

        /// <summary>
        /// Read the OverallInfo
        /// </summary>
        /// <returns></returns>
        public OverallInfo ReadInfo()
        {
            OverallInfo searchInfo;
            searchInfo.fileCount = 0;
            searchInfo.nucleotideCount = 0; 
            return searchInfo;
        }


        private static void ParseSputnikSSR(List<SSR> ssrList, string fastaName, string sputnikInfo, string SSRsequenze, bool ignoreSpecialChars)
        {
            int IndexOfBegin = 0;
            string substr = "";

            //Get motif
            IndexOfBegin = sputnikInfo.IndexOf("unit") + 4;
            substr = sputnikInfo.Substring(IndexOfBegin,sputnikInfo.Length - IndexOfBegin);
            string motif = substr.Trim();
            SequenceCharacterKind motifChars = NucleotideSequenceUtility.GetSequenceCharacterKind(motif);
            if (motifChars != SequenceCharacterKind.ATCG)
            {
                if (ignoreSpecialChars)
                {
                    return;
                }
            }
            if (motifChars != SequenceCharacterKind.ATCG && !ignoreSpecialChars)
            {
                throw new Exception("SSR obtained from Sputnik contains invalid characters");
            }

            IndexOfBegin = sputnikInfo.IndexOf("length") + 6;
            substr = sputnikInfo.Substring(IndexOfBegin, sputnikInfo.IndexOf("score") - IndexOfBegin);
            int length = Convert.ToInt32(substr.Trim());           
            IndexOfBegin = sputnikInfo.IndexOf("score") + 5;
            // The score here ends at "unit" rather than at the end of the line.
            substr = sputnikInfo.Substring(IndexOfBegin, sputnikInfo.IndexOf("unit") - IndexOfBegin);
            int score = Convert.ToInt32(substr.Trim());

            IndexOfBegin = sputnikInfo.IndexOf("tide") + 4;
            substr = sputnikInfo.Substring(IndexOfBegin, sputnikInfo.IndexOf(":") - IndexOfBegin);
            int start = Convert.ToInt32(substr.Trim());

            IndexOfBegin = sputnikInfo.IndexOf(":") + 1;
            substr = sputnikInfo.Substring(IndexOfBegin, sputnikInfo.IndexOf("-") - IndexOfBegin);
            int end = Convert.ToInt32(substr.Trim());

            // For example, a 30-base sequence with a 2-base motif and score 16 gives (30-2-16)/6 =
            // 2.
            int mismatches = (SSRsequenze.Length - motif.Length - score) / 6;

            // The stored score is the parsed score plus the motif length; the mismatch count above
            // uses the score before that addition.
            ssrList.Add(new SSR(fastaName, motif, SequenceFactory.GetSmallSequence(SSRsequenze), start, end, score + motif.Length, mismatches, SSRSearchMode.ModifiedSputnikI));
        }
    }   
}
