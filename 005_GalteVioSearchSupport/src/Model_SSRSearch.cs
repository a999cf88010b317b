using System;
using System.Diagnostics;

namespace GalteVioSearchSupport
{
    /// <summary>
    /// A nice class that only provides the support that GalteVio uses.
    /// </summary>
    public class Model_SSRSearch
    {
        TimeSpan searchTime; // records search time
        String[] sequenceFilesForAnalysis;
        string saveFile;

        public Model_SSRSearch() { }

        public void Reset()
        {
            // A default TimeSpan is zero, so SearchTime reads zero until a search completes.
            searchTime = new TimeSpan();
            sequenceFilesForAnalysis = null;
            saveFile = null;
        }

        public String[] SequenceFiles
        {
            get { return sequenceFilesForAnalysis; }
            set { sequenceFilesForAnalysis = value; }
        }

        public String SaveFile
        {
            get { return saveFile; }
            set { saveFile = value; }
        }

        public TimeSpan SearchTime { get { return searchTime; } }


        /// <summary>
        /// SequenceFiles and SaveFile must be set first, since both are passed on unchecked.
        /// </summary>
        public void StartSSRSearch(SSRSearchSettings searchSettings)
        {
            // Start SSR search on file
            SSRSearcherGalteVio caller = new SSRSearcherGalteVio(searchSettings, sequenceFilesForAnalysis, saveFile);


            // Start Stopwatch
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();


            // The timing includes file reading and output writing as well as the search itself.
            caller.StartSearch();


            stopwatch.Stop();
            // The time is recorded only if StartSearch returns, and an exception leaves the
            // previous value in place.
            searchTime = stopwatch.Elapsed; // Record search time
        }

    }
}
