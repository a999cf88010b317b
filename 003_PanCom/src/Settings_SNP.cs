namespace PanCom
{
    /// <summary>
    /// Plain option holder: every property passes straight to its field, with no validation,
    /// copying or cross-checks between settings.
    /// </summary>
    public class Settings_SNP
    {
        #region Fields

        /// <summary>
        /// Starts at zero; the setter accepts any int, including zero and negatives.
        /// </summary>
        private int maxAlignmentChunks = 0;
        /// <summary>
        /// Defaults to de novo, so a caller that never sets the mode works without reference sites.
        /// </summary>
        private SNPIdentificationMode identificationMode = SNPIdentificationMode.deNovo;

        /// <summary>
        /// If this field is null, it is likely that no output is required
        /// </summary>
        private string outputFile = null;
        /// <summary>
        /// This is actually the traceFiles.txt input
        /// </summary>
        private string[] filesContainingAlignments = null;
        /// <summary>
        /// This parameter is mainly designed for the de novo mode.
        /// It is possible to set the format of the output, regardless of whether we are in detection or reference sequences mode.
        /// </summary>
        private string[] lociFiles = null;
        /// <summary>
        /// Not nullable, so an unset length reads as zero rather than as absent.
        /// </summary>
        private int polyNLength;
        private string[] filesContainingTheSequenceQuality = null;
        /// <summary>
        /// Kept apart from the quality file list, so the flag and the list can disagree; neither
        /// setter checks the other.
        /// </summary>
        private bool useQualityFiles;

        // The fields, which can influence the work of the program.
        // If they are assigned values through parameters, we assume we work on 'De novo' mode.
        // Otherwise, we are working on the 'Identification' mode
        // So, all of them are nullable
        private int? minAllelFrequency = null;
        /// <summary>
        /// Nullable like the thresholds above, so null means no percentage threshold was set; a
        /// value here is a percent, kept apart from the absolute count in minAllelFrequency.
        /// </summary>
        private float? minAlleleFrequencyPercent = null;
        private int? minCoverageOfSite = null;
        private int? minAlleles = null;
        private int? maxAlleles = null;
        private bool? useIndels = null;
        /// <summary>
        /// Unlike the other switches this one is a plain bool that starts as true, so it is on
        /// unless a caller turns it off.
        /// </summary>
        private bool use454Settings = true;
        /// <summary>
        /// Null means no alignment-quality limit was given for the neighbourhood of a site; any set
        /// value is stored as is, with no range check.
        /// </summary>
        private int? neighborhoodAlignmentQuality = null;
        private int? neighborhoodSequenceQuality = null;
        #endregion

        #region Properties
        public int MaxAlignmentChunks
        {
            get { return maxAlignmentChunks; }
            set { maxAlignmentChunks = value; }
        }
        public SNPIdentificationMode IdentificationMode
        {
            get { return identificationMode; }
            set { identificationMode = value; }
        }

        public string OutputFile
        {
            get { return outputFile; }
            set { outputFile = value; }
        }

        public string[] FilesContainingAlignments
        {
            get { return filesContainingAlignments; }
            set { filesContainingAlignments = value; }
        }


        public string[] LociFiles
        {
            get { return lociFiles; }
            set { lociFiles = value; }
        }


        public int? MinAllelFrequency
        {
            get { return minAllelFrequency; }
            set { minAllelFrequency = value; }
        }


        public float? MinAlleleFrequencyPercent
        {
            get { return minAlleleFrequencyPercent; }
            set { minAlleleFrequencyPercent = value; }
        }


        public int? MinCoverageOfSite
        {
            get { return minCoverageOfSite; }
            set { minCoverageOfSite = value; }
        }


        public int? MinAlleles
        {
            get { return minAlleles; }
            set { minAlleles = value; }
        }


        public int? MaxAlleles
        {
            get { return maxAlleles; }
            set { maxAlleles = value; }
        }


        public bool? UseIndels
        {
            get { return useIndels; }
            set { useIndels = value; }
        }


        public bool Use454Settings
        {
            get { return use454Settings; }
            set { use454Settings = value; }
        }


        public int PolyNLength
        {
            get { return polyNLength; }
            set { polyNLength = value; }
        }


        public string[] FilesContainingTheSequenceQuality
        {
            get { return filesContainingTheSequenceQuality; }
            set { filesContainingTheSequenceQuality = value; }
        }


        public int? NeighborhoodAlignmentQuality
        {
            get { return neighborhoodAlignmentQuality; }
            set { neighborhoodAlignmentQuality = value; }
        }


        public int? NeighborhoodSequenceQuality
        {
            get { return neighborhoodSequenceQuality; }
            set { neighborhoodSequenceQuality = value; }
        }

        public bool UseQualityFiles
        {
            get { return useQualityFiles; }
            set { useQualityFiles = value; }
        }
        #endregion
    }
}
