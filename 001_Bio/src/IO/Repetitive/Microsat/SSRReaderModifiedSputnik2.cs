using System;
using System.Collections.Generic;
using System.IO;
using Bio.Repetitive.Microsat;
using Bio.Seq;

namespace Bio.IO.Repetitive.Microsat
{
    /// <summary>
    /// Class to read a file resulting from a microsatellite search by the modified Sputnik (mode 2) program.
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
    ///      SSRReaderModifiedSputnik2 srtd = new SSRReaderModifiedSputnik2(sr); //create a new SSRReaderModifiedSputnik2 object over this file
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
    ///       Dim SRS As New SSRReaderModifiedSputnik2(sr)  'create a new SSRReaderModifiedSputnik2 object over this file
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
    public class SSRReaderModifiedSputnik2: ISSRReader
    {
        private StreamReader sr;
        private readonly int bufferSize;
        // Fields, so a record still pending when the buffer fills keeps its continuation lines
        // in the next call.
        private string firstLine = "";
        private string secondLine = "";
        private string sequence = "";

        /// <summary>
        /// The queue holds parsed SSRs between calls, so SSRs beyond bufferSize are returned by
        /// later calls.
        /// </summary>
        private Queue<SSR> ssrs = new Queue<SSR>();

        /// <summary>
        /// Create a new SSRReader
        /// </summary>
        /// <param name="sr">The streamreader object to read the file</param>
        /// <param name="bufferSize">The maximum number of SSRs you want to read</param>
        public SSRReaderModifiedSputnik2(StreamReader sr, int bufferSize)
        {
            this.sr = sr;
            this.bufferSize = bufferSize;
        }

        /// <summary>
        /// Create a new SSRReader to read the file with the specified streamreader with buffersize 5000
        /// </summary>
        /// <param name="sr">The streamreader object to read the file</param>
        public SSRReaderModifiedSputnik2(StreamReader sr)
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
            //Read all SSRs from file using given buffer size from file
            string readLine = "";

            while (ssrs.Count < bufferSize && (readLine = sr.ReadLine()) != null)
            {
                //Trim read Line
                readLine = readLine.Trim();

                //Check readLine, because it is anything interesting
                if (readLine != "" && !(readLine.StartsWith("#")))
                {
                    //Check whether the read line is different from the current SSR
                    if(readLine.Contains("nucleotide"))
                    {
                        // The first info line opens a record; the second one closes it. Sequence
                        // lines gathered in between belong to the first line's record.
                        if (firstLine == "")
                        {
                            firstLine = readLine;
                        }
                        else
                        {
                            secondLine = readLine;
                        }

                        if (secondLine != "")
                        {
                            // Parsing clears firstLine and sequence, so the next assignment must
                            // come after this call to carry the new record's line over.
                            ParseSputnikSSR(ssrs);
                            firstLine = secondLine;
                            secondLine ="";
                            sequence = "";
                        }
                    }
                    else
                    {
                        sequence += readLine;
                    }
 
                }
            }

            // Flushes the last pending record once the input ends; its sequence is whatever
            // followed its info line.
            if (firstLine != "" && readLine == null)
            {
                ParseSputnikSSR(ssrs);
                firstLine = ""; 
            }

            //Create list of returnable SSRs
            List<SSR> returnList = new List<SSR>(bufferSize);
            // Returns at most bufferSize SSRs and leaves any extra in the queue for the next call.
            for (int index = 0; index < bufferSize; index++)
            {
                if (ssrs.Count > 0)
                {
                    returnList.Add(ssrs.Dequeue());
                }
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


        /// <summary>
        /// Works on the fields firstLine and sequence rather than parameters; the first line's tab
        /// fields are 0 name, 2 start, 3 end, 4 length, 5 score, 6 motif and 7 the first part of
        /// the sequence.
        /// </summary>
        private void ParseSputnikSSR(Queue<SSR> ssrs)
        {
            string[] splitterForFirstLine = firstLine.Split('\t');

            string motif = splitterForFirstLine[6];
            SequenceCharacterKind motifChars = NucleotideSequenceUtility.GetSequenceCharacterKind(motif);
            if (motifChars != SequenceCharacterKind.ATCG)
            {
                // firstLine is not cleared here, but the caller overwrites it with secondLine
                // right after.
                return;
            }
            int score = Convert.ToInt32(splitterForFirstLine[5]);
            int start = Convert.ToInt32(splitterForFirstLine[2]);
            int end = Convert.ToInt32(splitterForFirstLine[3]);
            int length = Convert.ToInt32(splitterForFirstLine[4]);

            // Continuation lines are appended to the sequence fragment held in field 7.
            splitterForFirstLine[7] = splitterForFirstLine[7] + sequence;

            // This uses the reported length, not the joined sequence length; for example, length
            // 30, motif 2 and score 16 give 2.
            int mismatches = (length - motif.Length - score) / 6;

            // As with mode 1, the stored score has the motif length added.
            ssrs.Enqueue(new SSR(splitterForFirstLine[0], motif, SequenceFactory.GetSmallSequence(splitterForFirstLine[7]), start, end, score + motif.Length, mismatches, SSRSearchMode.ModifiedSputnikII));
            firstLine = "";
            sequence = "";
        }
    }   
}
