/*
 * Aligns every query sequence from a set of FASTA files against one database built from other
 * FASTA files, sorts each query by how many alignments it gets, and writes a text report.
 * StartSearch does all the work in one pass. It reads and counts the database, builds a search
 * whose variant depends on the 454 and intron flags in Settings_BlastN, and streams the query
 * files batch by batch. Single-hit and multi-hit alignments go to two separate files, and it
 * collects the IDs of multi-hit and no-hit queries. Progress from the search is forwarded through
 * ReportProgress; WorkFinished fires after the report file is written, and ReportInfo then holds
 * the same text.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using Bio.IO.Alignment;
using Bio.IO;
using Bio.IO.Seq;
using Bio.IO.Seq.Misc;
using Bio.Seq;
using Bio.Alignment;
using Bio.Alignment.Pairwise;
using Bio.Alignment.Blast;

namespace PanCom {

    public class Model_BlastN {
        private Settings_BlastN settings;
        /// <summary>
        /// Built at the end of StartSearch and exposed through ReportInfo; it stays null until a
        /// search has finished.
        /// </summary>
        private StringBuilder reportInfo;

        /// <summary>
        /// Receives the search's progress count as text, relayed by ProgressToReport.
        /// </summary>
        public event ReportUpdater ReportProgress;
        public event WorkFinished WorkFinished;
        /// <summary>
        /// Raised with a message when a database or query file cannot be read with the uppercase
        /// ATCGNYRWSKMBDHV validator.
        /// </summary>
        public event ReportUpdater Error;

        public Model_BlastN(Settings_BlastN settings) {
            this.settings = settings;
        }

        public void StartSearch() {
            Stopwatch searchWatch = new Stopwatch();
            long sequenceTotalLenght = 0;
            int sequenceCount = 0;
            // The accumulator reads all database files into a single list, so every query is
            // searched against the sequences of all of them together.
            FastaMultiFileReader_Accumulator<NucleotideSequence> multiReader = 
                    new FastaMultiFileReader_Accumulator<NucleotideSequence>(settings.DatabaseSequences, new DNASequenceValidator_UppercaseATCGNYRWSKMBDHV(), false);
            List<NucleotideSequence> databaseSequeces = new List<NucleotideSequence>();
            try {
                databaseSequeces = multiReader.GetSequences();
            } catch {       // Error occured while reading sequeces
                Error.Invoke(new StringBuilder("Could not read the database sequences. Make sure that all sequences are in uppercase and only consist of the characters: ATCGNYRWSKMBDHV"));
            }
            // Count and cumulative length of the database are gathered only for the report.
            foreach (NucleotideSequence sequence in databaseSequeces) {
                sequenceTotalLenght += sequence.Length;
                sequenceCount++;
            }
            // Four search variants come from two flags: Use454Extension adds the homopolymer
            // crossing penalty, and UseIntronIdentification adds the exon-distance settings. A
            // null flag counts as false here because it is compared with true. The double score
            // settings are narrowed to float for the factories, and UnambiguityScoreDifference
            // must have a value on every path, since .Value throws InvalidOperationException on
            // null.
            Bio.Alignment.Blast.BlastN search;
            if (settings.Use454Extension == true) {
                if (settings.UseIntronIdentification == true) {
                    if (settings.IntronPolishingAlgorithm == Settings_BlastN.IntronPolishing.KeepBestOverlap) {
                        search = BlastNFactory.GetExpressionProfiling454SequenceBlastN_Intron_KeepBestOverlap(databaseSequeces, settings.WordLength, settings.DiagonalLength, settings.LowComplexityThreshold,
                                        (float)settings.HitScore, (float)settings.MismatchPenalty, (float)settings.PenaltyGapExist, (float)settings.PenaltyGapExtend, (float)settings.HomopolymereCrossPenalty.Value,
                                        settings.UseMaximumDistanceBetweenExons.Value, settings.MaximumDistanceBetweenExons, (float)settings.UnambiguityScoreDifference.Value);
                        // Each built search reports progress into ProgressToReport, which relays
                        // it to ReportProgress.
                        search.Reporter += new BlastNProgressReporter(ProgressToReport);
                    } else {
                        throw new Exception();      
                                    // not implemented
                    }
                } else {
                    search = BlastNFactory.GetExpressionProfiling454SequenceBlastN(databaseSequeces, settings.WordLength, settings.DiagonalLength, settings.LowComplexityThreshold,
                                    (float)settings.HitScore, (float)settings.MismatchPenalty, (float)settings.PenaltyGapExist, (float)settings.PenaltyGapExtend,
                                    (float)settings.HomopolymereCrossPenalty.Value, (float)settings.UnambiguityScoreDifference.Value);
                    search.Reporter += new BlastNProgressReporter(ProgressToReport);
                }
            } else {
                if (settings.UseIntronIdentification == true) {
                    if (settings.IntronPolishingAlgorithm == Settings_BlastN.IntronPolishing.KeepBestOverlap) {
                        search = BlastNFactory.GetExpressionProfilingSequenceBlastN_Intron_KeepBestOverlap(databaseSequeces, settings.WordLength, settings.DiagonalLength, settings.LowComplexityThreshold,
                                        (float)settings.HitScore, (float)settings.MismatchPenalty, (float)settings.PenaltyGapExist, (float)settings.PenaltyGapExtend,
                                        settings.UseMaximumDistanceBetweenExons.Value, settings.MaximumDistanceBetweenExons, (float)settings.UnambiguityScoreDifference.Value);
                        search.Reporter += new BlastNProgressReporter(ProgressToReport);
                    } else {
                        throw new Exception();      
                                    // not implemented
                    }
                } else {
                    search = BlastNFactory.GetExpressionProfilingSequenceBlastN(databaseSequeces, settings.WordLength, settings.DiagonalLength, settings.LowComplexityThreshold,
                                    (float)settings.HitScore, (float)settings.MismatchPenalty, (float)settings.PenaltyGapExist, (float)settings.PenaltyGapExtend,
                                    (float)settings.UnambiguityScoreDifference.Value);
                    search.Reporter += new BlastNProgressReporter(ProgressToReport);
                }
            }
            string dir = Path.GetDirectoryName(settings.OutputFile);
            string fileWOext = Path.GetFileNameWithoutExtension(settings.OutputFile);
            // With OutputFile out/hits.aln, dir is out and fileWOext is hits, so the report goes
            // to out/hitsReport.txt and ambiguous alignments to out/hits_ambiguous.aln, while
            // unambiguous alignments keep the given name.
            string reportFile = Path.Combine(dir, (fileWOext + "Report.txt"));
            // Both alignment files are overwritten (append is false), and are opened before the
            // query loop so alignments stream to disk one tag at a time. Both are disposed when
            // the method ends, also when the search throws.
            using StreamWriter outputFileWriter = new StreamWriter(settings.OutputFile, false, Encoding.ASCII);
            PairwiseSequenceAlignmentWriter alignmentWriter = new PairwiseSequenceAlignmentWriter(outputFileWriter);
            string ambiguousOutputFile = Path.Combine(dir, (fileWOext + "_ambiguous.aln"));
            using StreamWriter outputFileWriter_ambiguous = new StreamWriter(ambiguousOutputFile, false, Encoding.ASCII);
            PairwiseSequenceAlignmentWriter alignmentWriter_ambiguous = new PairwiseSequenceAlignmentWriter(outputFileWriter_ambiguous);
            int numberOfSequences = 0;
            long sequenceLength = 0;
            int sequencesWithSimilarityCount = 0;
            int sequencesWithNoSimilarityCount = 0;
            int sequencesWithMoreThanOneSimilarity = 0;
            // Each list starts with its heading line and then gets one sequence name per line;
            // both lists are appended at the very end of the report.
            StringBuilder sequencesWithNoSimilarityIDs = new StringBuilder("IDs of not identified transcripts");
            sequencesWithNoSimilarityIDs.AppendLine();
            StringBuilder sequencesWithMoreThanOneSimilarityIDs = new StringBuilder("IDs of ambigious transcripts");
            sequencesWithMoreThanOneSimilarityIDs.AppendLine();
            // Timing starts only after the database is read and the search is built, so the
            // reported minutes cover the query loop alone.
            searchWatch.Start();
            foreach (string tagFile in settings.QuerySequences) {
                // Disposed at the end of each pass, also when the search throws.
                using StreamReader queryFileReader = new StreamReader(tagFile, Encoding.ASCII);
                FastaReader_Sequence<NucleotideSequence> sequenceReader = new FastaReader_Sequence<NucleotideSequence>(queryFileReader, new DNASequenceValidator_UppercaseATCGNYRWSKMBDHV(), false);
                List<NucleotideSequence> sequeces = new List<NucleotideSequence>();
                // GetSequences is called repeatedly on the same reader and each call yields the
                // next batch; an empty batch marks the end of the file and ends the loop.
                while (true) {
                    try {
                        sequeces = sequenceReader.GetSequences();
                    } catch {       // Error occured while reading sequeces
                        Error.Invoke(new StringBuilder("Could not read the query sequences (transcripts). Make sure that all sequences are in uppercase and only consist of the characters: ATCGNYRWSKMBDHV"));
                    }
                    if (sequeces.Count < 1) {
                        break;
                    }
                    foreach (NucleotideSequence sequence in sequeces) {
                        sequenceLength += sequence.Length;
                        // The number of alignments decides the tag's class: exactly one goes to
                        // the main file, more than one goes to the ambiguous file with its name
                        // recorded, and none only records the name. Length is added before the
                        // search, so every tag read counts toward the cumulative length.
                        List<IPairwiseAlignmentContainer> alignment = search.GetAlignment(sequence);
                        numberOfSequences++;
                        if (alignment.Count == 1) {
                            sequencesWithSimilarityCount++;
                            alignmentWriter.WriteAlignments(alignment);
                        } else if (alignment.Count > 1) {
                            sequencesWithMoreThanOneSimilarity++;
                            alignmentWriter_ambiguous.WriteAlignments(alignment);
                            sequencesWithMoreThanOneSimilarityIDs.AppendLine(sequence.Name);
                        } else if (alignment.Count == 0) {
                            sequencesWithNoSimilarityCount++;
                            sequencesWithNoSimilarityIDs.AppendLine(sequence.Name);
                        }
                    }
                    // Clearing after each batch means that if the next read throws, the list is
                    // empty and the loop ends instead of searching the same batch again.
                    sequeces.Clear();
                }
                queryFileReader.Close();
            }
            searchWatch.Stop();
            // Closing here flushes both alignment files before the report is built and
            // WorkFinished fires; the later dispose from using adds nothing.
            outputFileWriter.Close();
            outputFileWriter_ambiguous.Close();
            reportInfo = new StringBuilder("");
            // The report is built in a fixed order: header with time, database totals, tag totals,
            // result percentages, output files, settings, input files, then the two ID lists.
            reportInfo.AppendLine(string.Format("PanGEA-BlastN - {0}", DateTime.Now));
            reportInfo.AppendLine(string.Format("Search finished in {0:f} min", searchWatch.Elapsed.TotalMinutes));
            reportInfo.AppendLine();
            reportInfo.AppendLine("Database sequence info");
            reportInfo.AppendLine(string.Format("Number of individual sequences {0}", sequenceCount));
            reportInfo.AppendLine(string.Format("Cumulative length in bp {0}", sequenceTotalLenght));
            reportInfo.AppendLine();
            reportInfo.AppendLine("EST sequence info");
            reportInfo.AppendLine(string.Format("Number of tags {0}", numberOfSequences));
            reportInfo.AppendLine(string.Format("Cumulative length in bp {0}", sequenceLength));
            reportInfo.AppendLine();
            reportInfo.AppendLine("Search results");
            reportInfo.AppendLine(string.Format("Similarities identified for {0} tags - percent {1:f}", (sequencesWithSimilarityCount + sequencesWithMoreThanOneSimilarity), (100d * ((double)(sequencesWithSimilarityCount + sequencesWithMoreThanOneSimilarity) / (double)numberOfSequences))));
            reportInfo.AppendLine(string.Format("Unambiguous similarities identified for {0} tags - percent {1:f}", sequencesWithSimilarityCount, (100d * ((double)sequencesWithSimilarityCount / (double)numberOfSequences))));
            reportInfo.AppendLine(string.Format("Ambigious similiarity found for {0} tags - percent {1:f}", sequencesWithMoreThanOneSimilarity, (100d * ((double)sequencesWithMoreThanOneSimilarity / (double)numberOfSequences))));
            reportInfo.AppendLine(string.Format("No similiarity found for {0} tags - percent {1:f}", sequencesWithNoSimilarityCount, (100d * ((double)sequencesWithNoSimilarityCount / (double)numberOfSequences))));
            reportInfo.AppendLine();
            reportInfo.AppendLine("Search result output");
            reportInfo.AppendLine(string.Format("Unambiguous search results were written into file: {0} (Use this file for Gene Expression Profiling and SNP-identification)", settings.OutputFile));
            reportInfo.AppendLine(string.Format("Ambiguous search results were written into file: {0} (May also be use for Gene Expression Profiling - Warning: distorts gene expression profile)", ambiguousOutputFile));
            reportInfo.AppendLine("PanGEAs manage pairwise sequences utility accepts multiple files at once, thus the ambiguous and unambiguous files may be analyzed concurrently");
            reportInfo.AppendLine(string.Format("Result report was written to file: {0}", reportFile));
            reportInfo.AppendLine();
            reportInfo.AppendLine("Used search settings");
            // A null Use454Extension prints as normal here because of the comparison with true.
            reportInfo.AppendLine(string.Format("Dynamic programming {0}", settings.Use454Extension == true ? "modified 454 Smith-Waterman-Gotoh" : "normal Smith-Waterman-Gotoh"));
            reportInfo.AppendLine(string.Format("Used intron identification mode (concatenate partial alginments) {0}", settings.UseIntronIdentification == true ? "yes" : "no"));
            if (settings.UseIntronIdentification.Value) {
                // Appended without a line end, so the distance, or an empty line end, completes
                // the same line.
                reportInfo.Append(string.Format("Use a maximum distance between partial alignments {0}", settings.UseMaximumDistanceBetweenExons.Value ? "yes" : "no"));
                if (settings.UseMaximumDistanceBetweenExons.Value)
                    reportInfo.AppendLine(string.Format("; maximum distance {0}", settings.MaximumDistanceBetweenExons));
                else
                    reportInfo.AppendLine();
            }
            reportInfo.AppendLine(string.Format("Seeding: word length {0}; minimum diagonal word count {1}; low complexity threshold {2}", settings.WordLength, settings.DiagonalLength, settings.LowComplexityThreshold));
            // Likewise left open so the homopolymer penalty joins this line only for the 454
            // variant.
            reportInfo.Append(string.Format("Dynamic programing; hit score {0:f}; mismatch penalty {1:f}; gap exist penalty {2:f}; gap extent penalty {3:f}", settings.HitScore, settings.MismatchPenalty, settings.PenaltyGapExist, settings.PenaltyGapExtend));
            if (settings.Use454Extension.Value == true)
                reportInfo.AppendLine(string.Format("; homopolymere transgression penalty {0}", settings.HomopolymereCrossPenalty));
            else
                reportInfo.AppendLine("");
            reportInfo.AppendLine();
            reportInfo.AppendLine("FILES");
            reportInfo.AppendLine("Database files (genes)");
            foreach (string file in settings.DatabaseSequences)
                reportInfo.AppendLine(file);
            reportInfo.AppendLine();
            reportInfo.AppendLine("Query sequence files (tags)");
            foreach (string file in settings.QuerySequences)
                reportInfo.AppendLine(file);
            reportInfo.AppendLine();
            reportInfo.AppendLine();
            reportInfo.Append(sequencesWithMoreThanOneSimilarityIDs.ToString());
            reportInfo.AppendLine();
            reportInfo.AppendLine();
            reportInfo.Append(sequencesWithNoSimilarityIDs.ToString());
            // Written with the StreamWriter default encoding, unlike the ASCII alignment files,
            // and replacing any existing file of that name.
            StreamWriter reportWriter = new StreamWriter(reportFile);
            reportWriter.Write(reportInfo.ToString());
            reportWriter.Close();
            // Raised only after the report file has been written, so handlers can read both it and
            // ReportInfo.
            if (WorkFinished != null)
                WorkFinished.Invoke();
        }

        /// <summary>
        /// Handler attached to every search's Reporter; it turns the count into text and does
        /// nothing when no one listens to ReportProgress.
        /// </summary>
        public void ProgressToReport(int transcripts) {
            if (ReportProgress != null)
                ReportProgress.Invoke(new StringBuilder(transcripts.ToString()));
        }

        /// <summary>
        /// Null until StartSearch has completed once; each later search replaces it.
        /// </summary>
        public StringBuilder ReportInfo {
            get {
                return reportInfo;
            }
        }



    }
}
