using System;
using System.Collections.Generic;
using System.Text;
using Bio.Repetitive.Microsat;
using Bio.Seq;
using Bio;
using Bio.IO.Seq;
using System.IO;
using Bio.IO.Repetitive.Microsat;

namespace GalteVioSearchSupport
{
    /// <summary>
    /// An abstract class that provides support to derived classes for performing SSR searches on sequences.
    /// <para>
    /// A few notes:
    /// The function <see cref="StartSearch"/> performs a full search on the sequences provided in the constructor. However, it assumes that the proper <see cref="ISSRSearcher"/> object has already been constructed and is ready function.
    /// To construct an ISSRSearcher object, the protected abstract method <see cref="GetSSRSearcherForNucleotideSequence"/> must be implemented in the derived class.
    /// </para>
    /// </summary>
    public abstract class SSRSearch
    {
        String ssrOutputFile; // Name of the file to save output to

        String[] sequenceFiles; // Sequence files


        /// <summary>
        /// Returns a <see cref="ISSRSearcher"/> object that is constructed for a given <see cref="INucleotideSequence"/>.
        /// </summary>
        /// <param name="sequence">The nucleotide sequence to construct the SSRSearcher for.</param>
        /// <returns>An ISSRSearcher object constructed for the given <see cref="INucleotideSequence"/>.</returns>
        protected abstract ISSRSearcher GetSSRSearcherForNucleotideSequence(INucleotideSequence sequence);


        /// <summary>
        /// Constructor for a SSRSearch object. This method must be called before any other method.
        /// </summary>
        /// <param name="sequenceFile">The sequence file to perform the search on.</param>
        /// <param name="ssrOutputFile">Name of the output file to save results to.</param>
        public SSRSearch(String sequenceFile, String ssrOutputFile) : this(new String[]{sequenceFile}, ssrOutputFile) { }


        /// <summary>
        /// Constructor for a SSRSearch object. This method must be called before any other method.
        /// </summary>
        /// <param name="sequenceFiles">The set of sequence files to perform the search on.</param>
        /// <param name="ssrOutputFile">Name of the output file to save results to.</param>
        public SSRSearch(String[] sequenceFiles, String ssrOutputFile)
        {
            // The array is held as given, not copied, so changes made to it by the caller before
            // StartSearch show up in the search.
            this.sequenceFiles = sequenceFiles;
            this.ssrOutputFile = ssrOutputFile;
        }

        /// <summary>
        /// Start perfoming SSR search on all sequences.
        /// <para>The results of the search are saved to file provided by constructor.</para>
        /// </summary>
        public void StartSearch()
        {
            // Maintains information on the number of sequences in the files and the total length
            // of all of the sequences. Updated as the files are read.
            OverallInfo info = new OverallInfo();

            List<NucleotideSequence> sequences;
            List<SSR> result = new List<SSR>(); // for storing SSRs during processing

            // The file is overwritten rather than appended, and ASCII encoding is used, so
            // characters outside ASCII do not survive in the output. It is disposed when the
            // method ends, also when an exception occurs.
            using StreamWriter writer = new StreamWriter(ssrOutputFile, false, System.Text.Encoding.ASCII);

            // Prepare for writing SSR search results to file
            ISSRWriter ssrWriter = SSRUtility.SSRWriterFactory(
                SSRUtility.GetSSRFileModeFromExtension(Path.GetExtension(ssrOutputFile))
                , writer);

            // Results from every file go to the single writer, so the output holds all files in
            // the order they are listed.
            foreach (String file in sequenceFiles)
            {
                // Set up the stream reader and parser for sequences; it is disposed at the end of
                // each pass, also when an exception occurs.
                using StreamReader stReadSequence = new StreamReader(file);
                // Each call to GetSequences returns the next batch, and an empty batch marks the
                // end of the file.
                ISequenceReader<NucleotideSequence> parserSequence
                    = new FastaReader_Sequence<NucleotideSequence>(stReadSequence,
                    new DNASequenceValidator_ATCGNYRWSKMBDHV(), false);

                // Read in one sequence at a time to save RAM
                while ((sequences = parserSequence.GetSequences()).Count > 0)
                {
                    // Despite its name, fileCount counts sequences across all files, not files.
                    info.fileCount += sequences.Count;
                    foreach (var sequence in sequences)
                    {
                        info.nucleotideCount += sequence.Length;
                        // The results of the search are written sequence
                        // by sequence to the results file.

                        ISSRSearcher finder = GetSSRSearcherForNucleotideSequence(sequence);
                        // A new searcher is built for each sequence, so searcher state never
                        // carries over between sequences.
                        result.AddRange(finder.GetSSR());   // Add results
                    }

                    // Commands to save data to file
                    ssrWriter.WriteSSRs(result);
                    // Clearing after each write keeps a batch's SSRs from being written again with
                    // the next batch.
                    result.Clear();

                    sequences.Clear();      // Clear list
                    // Clearing the batch and forcing a collection lets memory from finished
                    // sequences be reclaimed before the next batch is read.
                    GC.Collect();           // Garbage collection
                }

                // Close sequence reader for file
                stReadSequence.Close();
            }

            // Summary info is written once, after every file, so it covers the whole run.
            ssrWriter.WriteInfo(info);  // Writes out SSR info
            writer.Close();
        }
    }
}
