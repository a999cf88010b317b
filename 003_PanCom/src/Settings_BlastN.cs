/*
 * Holds the options for a BlastN search as plain get and set properties with no checks, read by
 * Model_BlastN while building, running and reporting a search. The nullable members start as null,
 * and the reader either treats null as false by comparing with true or calls .Value, which throws
 * when nothing was set.
 */
namespace PanCom {
    public class Settings_BlastN {
        /// <summary>
        /// All database files are read into one combined database, and their paths are listed in
        /// the report.
        /// </summary>
        private string[] databaseSequences;
        /// <summary>
        /// Each query file is searched in turn and listed in the report.
        /// </summary>
        private string[] querySequences;
        /// <summary>
        /// Its directory and base name also name the ambiguous alignment file and the report file.
        /// </summary>
        private string outputFile;
        /// <summary>
        /// The four scoring values are stored as double but narrowed to float when passed to the
        /// search factories.
        /// </summary>
        private double hitScore;
        private double mismatchPenalty;
        private double penaltyGapExist;
        private double penaltyGapExtend;
        /// <summary>
        /// Chooses the 454 search variant and the 454 report wording; null behaves as false when
        /// building the search.
        /// </summary>
        private bool? use454Extension = null;
        /// <summary>
        /// Read through .Value only by the 454 variants.
        /// </summary>
        private double? homopolymereCrossPenalty = null;
        /// <summary>
        /// Read through .Value by all four search variants, so it must be set before any search.
        /// </summary>
        private double? unambiguityScoreDifference = null;
        private bool? useIntronIdentification = null;
        /// <summary>
        /// Passed through .Value to the intron variants; the maximum distance is printed only when
        /// this is true.
        /// </summary>
        private bool? useMaximumDistanceBetweenExons = null;
        private int maximumDistanceBetweenExons;
        /// <summary>
        /// Compared with KeepBestOverlap; a null value never equals it.
        /// </summary>
        private IntronPolishing? intronPolishingAlgorithm = null;
        /// <summary>
        /// Word length, diagonal count and low-complexity threshold go to every search variant and
        /// into the seeding line of the report.
        /// </summary>
        private int wordLength;
        private int diagonalLength;
        private int lowComplexityThreshold;

        public Settings_BlastN() {

        }

        public string[] DatabaseSequences {
            get {
                return databaseSequences;
            }
            set {
                databaseSequences = value;
            }
        }

        public string[] QuerySequences {
            get {
                return querySequences;
            }
            set {
                querySequences = value;
            }
        }

        public string OutputFile {
            get {
                return outputFile;
            }
            set {
                outputFile = value;
            }
        }

        public double HitScore {
            get {
                return hitScore;
            }
            set {
                hitScore = value;
            }
        }

        public double MismatchPenalty {
            get {
                return mismatchPenalty;
            }
            set {
                mismatchPenalty = value;
            }
        }

        public double PenaltyGapExist {
            get {
                return penaltyGapExist;
            }
            set {
                penaltyGapExist = value;
            }
        }

        public double PenaltyGapExtend {
            get {
                return penaltyGapExtend;
            }
            set {
                penaltyGapExtend = value;
            }
        }

        public bool? Use454Extension {
            get {
                return use454Extension;
            }
            set {
                use454Extension = value;
            }
        }

        public double? HomopolymereCrossPenalty {
            get {
                return homopolymereCrossPenalty;
            }
            set {
                homopolymereCrossPenalty = value;
            }
        }

        public double? UnambiguityScoreDifference {
            get {
                return unambiguityScoreDifference;
            }
            set {
                unambiguityScoreDifference = value;
            }
        }

        public bool? UseIntronIdentification {
            get {
                return useIntronIdentification;
            }
            set {
                useIntronIdentification = value;
            }
        }

        public bool? UseMaximumDistanceBetweenExons {
            get {
                return useMaximumDistanceBetweenExons;
            }
            set {
                useMaximumDistanceBetweenExons = value;
            }
        }

        public int MaximumDistanceBetweenExons {
            get {
                return maximumDistanceBetweenExons;
            }
            set {
                maximumDistanceBetweenExons = value;
            }
        }

        public IntronPolishing? IntronPolishingAlgorithm {
            get {
                return intronPolishingAlgorithm;
            }
            set {
                intronPolishingAlgorithm = value;
            }
        }

        public int WordLength {
            get {
                return wordLength;
            }
            set {
                wordLength = value;
            }
        }

        public int DiagonalLength {
            get {
                return diagonalLength;
            }
            set {
                diagonalLength = value;
            }
        }

        public int LowComplexityThreshold {
            get {
                return lowComplexityThreshold;
            }
            set {
                lowComplexityThreshold = value;
            }
        }

        // Enums:
        public enum IntronPolishing {
            /// <summary>
            /// The value Model_BlastN tests for when building an intron-aware search.
            /// </summary>
            KeepBestOverlap,
            SlidingWindowOptimization
        }

    }
}
