using System;
using System.Collections.Generic;
using System.IO;
using Bio.Seq;


namespace Bio.IO.Seq.Misc
{
    /// <summary>
    /// Class to read one or more Fasta-files that contain sequences for Microsatellite search.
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
    ///       StreamReader sr = new StreamReader("C:\\TEST.fasta");
    ///       FastasReader_NucSeqInfo fNR = new FastasReader_NucSeqInfo(new StreamReader[] { sr });
    ///
    ///       List(NucSeqInfo) sequences;
    ///
    ///       //Read the first ("up to") 5000 sequences
    ///       sequences = fNR.GetSequences();
    ///       while(sequences.Count > 0)
    ///       {
    ///         sequences = fNR.GetSequences();
    ///       }
    ///       fNR.Close();
    ///       sr.Close();
    ///     }
    ///  }
    ///  </code>
    ///  
    ///  VB Code
    ///
    /// <code>
    ///Class Example
    /// 
    ///    Private Shared Sub Main(ByVal args As String())
    ///        Dim sr As New StreamReader("C:\TEST.fasta")
    ///        Dim fNR As New FastasReader_NucSeqInfo(New StreamReader() {sr})
    ///
    ///        Dim sequences As List(Of NucSeqInfo)
    ///
    ///        'Read the first ("up to") 5000 sequences
    ///        sequences = fNR.GetSequences()
    ///        While sequences.Count > 0
    ///            sequences = fNR.GetSequences()
    ///        End While
    ///        fNR.Close()
    ///        sr.Close()
    ///    End Sub
    ///End Class
    /// </code>
    /// </example>
    public class FastasReader_NucSeqInfo : INucSeqInfoReader
    {
        /// <summary>
        /// Each GetSequences call delegates to this reader, which wraps only the stream at
        /// srs[fileNumber]; it is replaced when that stream runs dry.
        /// </summary>
        private INucSeqInfoReader activeReader;

        private ISequenceValidator validator;
        private bool ignoreInvalid;
        private int bufferSize = 5000;

        private StreamReader[] srs;

        private int fileNumber;

        /// <summary>
        /// When true, NewReader passes validator and ignoreInvalid on to the per-file reader; the
        /// constructors without a validator set it to false so those two fields stay unused.
        /// </summary>
        private bool fullDetails = true;

        /// <summary>
        /// Create a new FastaReader using a files. See example on top.
        /// </summary>
        /// <param name="paths">An array with paths to the files</param>
        public FastasReader_NucSeqInfo(string[] paths)
        {
            // No validator is given here, so the per-file reader must be built without one.
            fullDetails = false;
            srs = new StreamReader[paths.Length];
            for (int i = 0; i < paths.Length; i++)
            {
                // Each file is opened as ASCII, so any byte above 127 is decoded as a replacement
                // character rather than kept.
                srs[i] = new StreamReader(paths[i], System.Text.Encoding.ASCII); 
            }
            // Opens the reader for the first file at once, so a zero-length path array fails here
            // with an index error.
            NewReader();
        }

        /// <summary>
        /// Create a new FastaReader using existing stream readers. See example on top.
        /// </summary>
        /// <param name="srs">An array with the objects</param>
        public FastasReader_NucSeqInfo(StreamReader[] srs)
        {
            fullDetails = false;
            this.srs = srs;
            // The passed streams are used as given and are not opened again; this class closes
            // each one when it is exhausted.
            NewReader();
        }

        /// <summary>
        /// Create a new FastaReader using a files. See example on top.
        /// </summary>
        /// <param name="paths">An array with paths to the files</param>
        /// <param name="bufferSize">The buffer size to use. E.g. GetSequences() will read no more sequences as the buffer contains</param>
        public FastasReader_NucSeqInfo(string[] paths, int bufferSize)
        {
            fullDetails = false;
            srs = new StreamReader[paths.Length];
            this.bufferSize = bufferSize;
            for (int i = 0; i < paths.Length; i++)
            {
                srs[i] = new StreamReader(paths[i], System.Text.Encoding.ASCII);
            }
            NewReader();
        }

        /// <summary>
        /// Create a new FastaReader using existing stream readers. See example on top.
        /// </summary>
        /// <param name="srs">An array with the objects</param>
        /// <param name="bufferSize">The buffer size to use. E.g. GetSequences() will read no more sequences as the buffer contains</param>
        public FastasReader_NucSeqInfo(StreamReader[] srs, int bufferSize)
        {
            fullDetails = false;
            this.srs = srs;
            this.bufferSize = bufferSize;
            NewReader();
        }

        /// <summary>
        /// Create a new FastaReader using a files. See example on top.
        /// </summary>
        /// <param name="paths">An array with paths to the files</param>
        /// <param name="validator">The ISequenceValidator to use for checking the sequences</param>
        /// <param name="ignoreInvalid">true to ignore invalid (e.g. ambigous) nucleotides; otherwise false</param>
        /// <param name="bufferSize">The buffer size to use. E.g. GetSequences() will read no more sequences as the buffer contains</param>
        public FastasReader_NucSeqInfo(string[] paths, ISequenceValidator validator, bool ignoreInvalid, int bufferSize)
        {
            srs = new StreamReader[paths.Length];
            this.bufferSize = bufferSize;
            for (int i = 0; i < paths.Length; i++)
            {
                srs[i] = new StreamReader(paths[i], System.Text.Encoding.ASCII);
            }
            this.validator = validator;
            this.ignoreInvalid = ignoreInvalid;
            NewReader();
        }

        /// <summary>
        /// Create a new FastaReader using existing stream readers. See example on top.
        /// </summary>
        /// <param name="srs">An array with the objects</param>
        /// <param name="validator">The ISequenceValidator to use for checking the sequences</param>
        /// <param name="ignoreInvalid">true to ignore invalid (e.g. ambigous) nucleotides; otherwise false</param>
        /// <param name="bufferSize">The buffer size to use. E.g. GetSequences() will read no more sequences as the buffer contains</param>
        public FastasReader_NucSeqInfo(StreamReader[] srs, ISequenceValidator validator, bool ignoreInvalid, int bufferSize)
        {
            this.srs = srs;
            this.validator = validator;
            this.bufferSize = bufferSize;
            this.ignoreInvalid = ignoreInvalid;
            NewReader();
        }

        /// <summary>
        /// Create a new FastaReader using a files. See example on top.
        /// </summary>
        /// <param name="paths">An array with paths to the files</param>
        /// <param name="validator">The ISequenceValidator to use for checking the sequences</param>
        /// <param name="ignoreInvalid">true to ignore invalid (e.g. ambigous) nucleotides; otherwise false</param>
        public FastasReader_NucSeqInfo(string[] paths, ISequenceValidator validator, bool ignoreInvalid)
        {
            srs = new StreamReader[paths.Length];
            for (int i = 0; i < paths.Length; i++)
            {
                srs[i] = new StreamReader(paths[i], System.Text.Encoding.ASCII);
            }
            this.validator = validator;
            this.ignoreInvalid = ignoreInvalid;
            NewReader();
        }

        /// <summary>
        /// Create a new FastaReader using existing stream readers. See example on top.
        /// </summary>
        /// <param name="srs">An array with the objects</param>
        /// <param name="validator">The ISequenceValidator to use for checking the sequences</param>
        /// <param name="ignoreInvalid">true to ignore invalid (e.g. ambigous) nucleotides; otherwise false</param>
        public FastasReader_NucSeqInfo(StreamReader[] srs, ISequenceValidator validator, bool ignoreInvalid)
        {
            this.srs = srs;
            this.validator = validator;
            this.ignoreInvalid = ignoreInvalid;
            NewReader();
        }
                
        /// <summary>
        /// Read up to "bufferSize" sequences from one or more Fasta-files
        /// </summary>
        /// <returns>The read sequences; an empty list if there are no more sequences</returns>
        public List<INucSeqInfo> GetSequences()
        {
            //read all from current file
            List<INucSeqInfo> toReturn;
            // After the last file every stream is closed, so later calls return empty at once.
            if (fileNumber >= srs.Length)
                return new List<INucSeqInfo>();
            // An empty batch means the current file has no more sequences, so move on to the next
            // file; a file that yields nothing at all is skipped over in the same way.
            while ((toReturn = activeReader.GetSequences()).Count < 1)
            {
                // The exhausted stream is closed before advancing, including streams the caller
                // passed in, so the caller must not reuse them.
                srs[fileNumber].Close();
                fileNumber++;
                if (fileNumber < srs.Length)
                {

                    // Only replaces the active reader while files remain; fileNumber is left equal
                    // to srs.Length once all are consumed.
                    NewReader();
                }
                else
                {
                    //No more files to process. Return the empty list
                    return toReturn;
                }
            }
            // A non-empty batch always comes from a single file; batches never mix sequences of
            // two files.
            return toReturn;
        }

        /// <summary>
        /// Builds the per-file reader for srs[fileNumber]; callers must keep fileNumber within the
        /// array before calling.
        /// </summary>
        private void NewReader()
        {
            if (fullDetails == true)
            {
                activeReader = new FastaReader_NucSeqInfo(srs[fileNumber], validator, ignoreInvalid, bufferSize);
            }
            else
            {
                activeReader = new FastaReader_NucSeqInfo(srs[fileNumber], bufferSize);
            }
        }

        /// <summary>
        /// Close all dependent objects.
        /// </summary>
        public void Close()
        {
            // Closes the reader of the current file and the streams of files not yet reached.
            activeReader.Close();
            for (int i = fileNumber + 1; i < srs.Length; i++)
                srs[i].Close();
        }

        
    }
}
