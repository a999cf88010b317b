using System;
using System.Collections.Generic;
using System.IO;
using Bio.Repetitive.Microsat;
using Bio.Seq;

namespace Bio.IO.Repetitive.Microsat
{
    /// <summary>
    /// Class to read a file resulting from a microsatellite search by the Sputnik program.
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
    ///      SSRReaderSputnik srtd = new SSRReaderSputnik(sr); //create a new SSRReaderSputnik object over this file
    ///
    ///      List(SSR) ssrs =srtd.ReadSSRs(); //read all SSRS in the file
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
    ///       Dim SRS As New SSRReaderSputnik(sr)  'create a new SSRReaderSputnik object over this file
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
    public class SSRReaderSputnik : ISSRReader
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
        public SSRReaderSputnik(StreamReader sr, int bufferSize)
        {
            this.sr = sr;
            this.bufferSize = bufferSize;
            this.nameOfSequence = "";
        }

        /// <summary>
        /// Create a new SSRReader to read the file with the specified streamreader with buffersize 5000
        /// </summary>
        /// <param name="sr">The streamreader object to read the file</param>
        public SSRReaderSputnik(StreamReader sr)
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
            // Fixed to true, so the throw in ParseSputnikSSR is not reached from this class.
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
                        // A new ">" header completes any SSR still pending from the previous
                        // sequence.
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
                        // Sputnik can list several repeats under one header; a new info line
                        // completes the previous repeat but keeps the name for the next one.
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
            // This format has no totals, so this always returns false and ReadInfo returns zeros.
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


        /// <summary>
        /// The info line starts with the unit word directly before "nucleotide", then "tide" and
        /// the start:end range, then "length" and "score". The repeat sequence follows on the next
        /// lines.
        /// </summary>
        private static void ParseSputnikSSR(List<SSR> ssrList, string fastaName, string sputnikInfo, string SSRsequenze, bool ignoreSpecialChars)
        {
            int IndexOfBegin = 0;
            string substr = "";

            //Get motiflength
            string sub = sputnikInfo.Substring(0, sputnikInfo.IndexOf("nucleotide"));
            int motifLength = 0;
            // The text before "nucleotide" must match exactly, including the space in "single ";
            // any other prefix leaves motifLength at 0 and the motif empty.
            switch (sub)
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

            // The motif is taken as the first motifLength characters of the repeat sequence; a
            // sequence shorter than the motif throws.
            string motif = SSRsequenze.Substring(0, motifLength);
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
            // The length is parsed, which checks that it is numeric, but it is not passed to the
            // SSR.
            int length = Convert.ToInt32(substr.Trim());
            IndexOfBegin = sputnikInfo.IndexOf("score") + 5;
            substr = sputnikInfo.Substring(IndexOfBegin, sputnikInfo.Length - IndexOfBegin);
            int score = Convert.ToInt32(substr.Trim());

            // Adding 4 skips "tide" at the end of "nucleotide", so the start number is cut out up
            // to the first ":".
            IndexOfBegin = sputnikInfo.IndexOf("tide") + 4;
            substr = sputnikInfo.Substring(IndexOfBegin, sputnikInfo.IndexOf(":") - IndexOfBegin);
            int start = Convert.ToInt32(substr.Trim());

            IndexOfBegin = sputnikInfo.IndexOf(":") + 1;
            // The end number runs to the first "-" after the colon; that dash must follow the
            // range.
            substr = sputnikInfo.Substring(IndexOfBegin, sputnikInfo.IndexOf("-") - IndexOfBegin);
            int end = Convert.ToInt32(substr.Trim());

            // Integer division rounds toward zero; for example, a 30-base repeat with a 2-base
            // motif and score 16 gives (30-2-16)/6 = 2.
            int mismatches = (SSRsequenze.Length - motif.Length - score) / 6;

            ssrList.Add(new SSR(fastaName, motif, SequenceFactory.GetSmallSequence(SSRsequenze), start, end, score, mismatches, SSRSearchMode.Sputnik));
        }
    }
    
    
}
