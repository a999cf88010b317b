using System;
using System.Collections.Generic;
using Bio.Repetitive.Microsat;
using System.IO;
using Bio.Seq;

namespace Bio.IO.Repetitive.Microsat
{
    /// <summary>
    /// Class to read a file containing prior computed SSR-Couples from a file stream.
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
    ///      SSRCoupleReader cr = new SSRCoupleReader(sr); //create a new SSRCoupleReader object over this file
    ///
    ///      List(SSRCouple) couples = cr.ReadCouples(); //read all couples in the file
    /// 
    ///      //Display the SSRs to the console out
    ///       for(int a = 0; a &lt; couples.Count; a++) 
    ///       {
    ///          Console.WriteLine(couples[a].ToString() + Environment.NewLine);
    ///       }
    /// 
    ///       //Write a blank line and the overall info (obtained from the file) to the console
    ///        Console.WriteLine(Environment.NewLine);
    ///        Console.WriteLine(cr.ReadInfo());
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
    ///       Dim cr As New SSRCoupleReader(sr) 'create a new SSRCoupleReader object over this file
    ///
    ///      cr.ReadCouples() 'read all couples in the file        
    ///
    ///        Dim info As OverallInfo = cr.ReadInfo()
    ///       Console.WriteLine(vbNewLine + "There was {0} nucleotides in {1} files", info.nucleotideCount, info.fileCount)
    ///
    ///      sr.Close()
    ///   End Sub
    ///
    ///End Module
    /// </code>
    /// </example>
    public class SSRCoupleReader
    {
        private StreamReader sr;
        /// <summary>
        /// Caps the number of couples returned by one ReadCouples call; call it again for the next
        /// batch.
        /// </summary>
        private readonly int bufferSize;
        private bool infoReady;
        private OverallInfo searchInfo;

        /// <summary>
        /// Create a new SSRReader
        /// </summary>
       /// <param name="sr">The streamreader object to read the file</param>
        /// <param name="bufferSize">The maximum number of SSRs you want to read</param>
        public SSRCoupleReader(StreamReader sr, int bufferSize)
        {
            this.sr = sr;
            this.bufferSize = bufferSize;
        }

        /// <summary>
        /// Create a new SSRReader to read the file with the specified streamreader with buffersize 5000
        /// </summary>
        /// <param name="sr">The streamreader object to read the file</param>
        public SSRCoupleReader(StreamReader sr)
        {
            this.sr = sr;
            bufferSize = 5000;
        }

        /// <summary>
        /// Read a list of SSRCouple
        /// </summary>
        /// <returns></returns>
        public List<SSRCouple> ReadCouples()
        {
            List<SSRCouple> returnList = new List<SSRCouple>();
            
            //Read all SSR-Couples from file using given buffer size
            string readLine = "";
            // Held across loop passes so a "1:" line and the next "2:" line form one couple.
            SSR ssrOne = null, ssrTwo = null;
            // The count is checked before reading, so no line is consumed once the batch is full
            // and the next call continues at the following line.
            while(returnList.Count < bufferSize && (readLine = sr.ReadLine()) != null)
            {
                //Trim the read line
                readLine = readLine.Trim();
                //Check readLine, because it is anything interesting
                if(readLine != "" && !readLine.StartsWith("//"))
                {
                    //Check if the readLine is the beginning of a new SSR
                    if(readLine.StartsWith("1:"))
                    {
                        //Create a new SSR mirror file line
                        ssrOne = ParseLine(readLine);
                    }
                    else if(readLine.StartsWith("2:"))
                    {
                        //Create a new SSR mirror file line
                        ssrTwo = ParseLine(readLine);

                        // A "2:" line with no preceding "1:" line leaves ssrOne null, which is
                        // reported as a malformed file.
                        if (ssrOne == null || ssrTwo == null)
                        {
                            throw new Exception("Error during reading of the SSR couples");
                        }
                        returnList.Add(new SSRCouple(ssrOne, ssrTwo));
                        //Reset SSRs for next cycle
                        ssrOne = null;
                        // Both are reset so a stray "2:" line after a complete couple fails rather
                        // than pairing with an old first SSR.
                        ssrTwo = null;
                    }
                    else if(readLine.StartsWith("#")) //read the OverallInfo data          
                    {
                      int indexLength = 0;
                      string substr = "";

                        // Matches the info lines written by WriteInfo: "#Nucleotide count: N" and
                        // "#File count: N".
                        if(readLine.Contains("Nucleotide"))
                        {
                            // Adding 6 skips the "count:" text itself; for "#File count: 3" the
                            // number starts just after the colon and trims to "3".
                            indexLength = readLine.IndexOf("count:") + 6;
                            substr = readLine.Substring(indexLength, readLine.Length - indexLength);
                            searchInfo.nucleotideCount = Convert.ToInt64(substr.Trim());
                            // Set as soon as either total is read, so the other total may still be
                            // at its default value.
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
                }
            }

            return returnList;
        }

        /// <summary>
        /// Read the OverallInfo
        /// </summary>
        /// <returns></returns>
        public OverallInfo ReadInfo()
        {
            // The totals are written at the end of the file, so they become available only after
            // the batch that reached those lines.
            if (!IsInfoReady)
            {
                throw new ArgumentException("The overall info is not yet ready; Use the IsInfoReady property prior to the use of ReadInfo()");
            }
            return this.searchInfo;
        }

        /// <summary>
        /// parses a SSR
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        private SSR ParseLine(string line)
        {
            // Fields are taken by tab position: 1 and 2 are the name and motif, 4 and 5 the
            // positions, 7 and 8 the score and mismatches, and 9 the sequence. Fewer than ten
            // fields throws an index error.
            string[] split = line.Split('\t');
            

            // The search mode is not taken from the line but is always set to Unknown.
            return new SSR (
                split[1].Trim(),
                split[2].Trim(),
                SequenceFactory.GetSmallSequence(split[9].Trim()),
                Convert.ToInt32(split[4].Trim()),
                Convert.ToInt32(split[5].Trim()),
                Convert.ToInt32(split[7].Trim()),
                Convert.ToInt32(split[8].Trim()),
                SSRSearchMode.Unknown);
        }

        /// <summary>
        /// Gets a value indicating if the OverallInfo is ready to retrieve
        /// </summary>
        public bool IsInfoReady
        {
            get { return infoReady; }
        }
    }
}
