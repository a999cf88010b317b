/*
 * Finds SNPs in stored pairwise alignments chunk by chunk, writes them to one output file, then
 * hands a summary report to the Report event. IdentifySNPs first asks ModelUtility to split the
 * alignment files into chunks and picks one alignment-quality assessor for the whole run. For each
 * chunk it loads the alignments, extracts SNPs with the allele and coverage limits from
 * Settings_SNP, adds the extractor's counts to running totals, optionally attaches sequence
 * quality, and writes that chunk's SNPs. The report is built only from those totals and the
 * settings, and is not written to disk here.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;
using Bio.SNP;
using Bio.IO;
using Bio.IO.SNP;
using Bio.IO.Seq;
using Bio.IO.Seq.Misc;
using Bio.Seq;
using Bio.Alignment;
using Bio.IO.Alignment;
using Bio.Alignment.Pairwise;


namespace PanCom {

    public class Model_SNPIdentification_deNovo {

        private Settings_SNP settings;

        public event ReportUpdater Error;
        public event ReportUpdater Report;


        public Model_SNPIdentification_deNovo(Settings_SNP settings) {
            this.settings = settings;
        }

        public void IdentifySNPs() {
            // Read once and used both to run the quality step for each chunk and to decide which
            // report lines appear.
            bool isAssigningSequenceQuality = settings.UseQualityFiles;    // true or false
            int halfSNPCountAll = 0;
            int halfSNPSiteCountAll = 0;
            int fastaAlignmentLengthAll = 0;
            int preferedSNPCountAll = 0;
            int preferedSiteCountAll = 0;
            int snpCountAll = 0;
            int snpSiteCountAll = 0;
            int nucleotideSequenceCount = 0;
            System.Diagnostics.Stopwatch identificationWatch = new Stopwatch();
            identificationWatch.Start();
            List<Dictionary<string, int>> alignmentPackages = new List<Dictionary<string, int>>();
            try {
                // Each dictionary in the list describes one chunk and is later handed back to
                // GetNucleotideSequences to load that chunk's alignments.
                alignmentPackages = ModelUtility.GetAlignmentChunks(settings.FilesContainingAlignments, settings.MaxAlignmentChunks);
            } catch {       // Error occured while reading alignments
                Error.Invoke(new StringBuilder("Could not read the alignments; Make sure the alignments are appropriate PanGEA alignment files"));
            }
            ISNPQualityAlignment alignmentQualityAssessment;
            // One assessor serves every chunk; Use454Settings selects the 454-adapted variant, and
            // NeighborhoodAlignmentQuality must have a value.
            if (settings.Use454Settings == true)
                alignmentQualityAssessment = new SNPAlignmentQualityAssessment_454(settings.NeighborhoodAlignmentQuality.Value);
            else
                alignmentQualityAssessment = new SNPAlignmentQualityAssessment(settings.NeighborhoodAlignmentQuality.Value);
            // Disposed when the method ends, also when a chunk throws.
            using StreamWriter outputFileWriter = new StreamWriter(settings.OutputFile, false, Encoding.ASCII);
            // A single writer receives the SNPs of every chunk in turn, so the output file holds
            // all chunks one after another.
            SNPWriter snpWriter = new SNPWriter(outputFileWriter);
            foreach (Dictionary<string, int> alignmentPackage in alignmentPackages) {
                List<IPairwiseNucleotideSequenceAlignmentContainer> alignments = ModelUtility.GetNucleotideSequences(settings.FilesContainingAlignments, alignmentPackage);
                nucleotideSequenceCount += alignments.Count;
                // A new extractor per chunk, so its counts cover that chunk only and are summed
                // into the totals below.
                FullSNPExtractor fileExtractor = new FullSNPExtractor(alignments, settings.UseIndels.Value, alignmentQualityAssessment, settings.MinAllelFrequency.Value,
                                        settings.MinAlleleFrequencyPercent.Value, settings.MinAlleles.Value, settings.MaxAlleles.Value, settings.MinCoverageOfSite.Value);
                List<SNP> snps = fileExtractor.GetSNPs;
                halfSNPCountAll += fileExtractor.Count_HalfSNPs;
                halfSNPSiteCountAll += fileExtractor.Count_HalfSNPSites;
                fastaAlignmentLengthAll += fileExtractor.Count_AlignmentLength;
                preferedSNPCountAll += fileExtractor.Count_InitialFullSNPs;
                preferedSiteCountAll += fileExtractor.Count_InitialFullSNPSites;
                snpCountAll += fileExtractor.Count_FinalFullSNPs;
                snpSiteCountAll += fileExtractor.Count_FinalFullSNPSites;
                if (isAssigningSequenceQuality) {
                    // On failure the message goes to Error and the SNPs without sequence quality
                    // are still written below.
                    ISNPSequenceQualityAssessment sequenceQualityAssessor = new SNPSequenceQualityAssessment(settings.NeighborhoodSequenceQuality.Value);
                    try {
                        snps = ModelUtility.RetrieveSequenceQuality(snps, settings.FilesContainingTheSequenceQuality, sequenceQualityAssessor);
                    } catch (Exception e) {
                        Error.Invoke(new StringBuilder(e.Message));
                    }
                }
                snpWriter.WriteSNPs(snps);
            }
            identificationWatch.Stop();
            outputFileWriter.Close();
            StringBuilder reportInfo = new StringBuilder("");
            reportInfo.AppendLine(string.Format("PanGEA 'de novo' SNP Identification - {0}", DateTime.Now));
            // Integer division truncates: 90500 ms reports as 90 sec.
            reportInfo.AppendLine(string.Format("SNP identification completed in {0} sec", (identificationWatch.ElapsedMilliseconds / 1000)));
            // Also truncated: 2,500,000 aligned bases report as 2 Mbp, and anything under one
            // million as 0.
            reportInfo.AppendLine(string.Format("Alignments investigated {0}; Total alignment length [Mbp] {1}", nucleotideSequenceCount, (fastaAlignmentLengthAll / 1000000)));
            reportInfo.AppendLine(string.Format("SNPs identified {0}; SNPs occupy {1} SNP sites", snpCountAll, snpSiteCountAll));
            reportInfo.AppendLine();
            // These three lines show the extractor's successive counts; the last repeats the
            // totals from the SNPs identified line.
            reportInfo.AppendLine(string.Format("Number of initial halfSNPs identified {0}; halfSNPs occupy {1} SNP sites", halfSNPCountAll, halfSNPSiteCountAll));
            reportInfo.AppendLine(string.Format("Number of SNPs initially conisered {0}; initially considered SNPs occupy {1} SNP sites", preferedSNPCountAll, preferedSiteCountAll));
            reportInfo.AppendLine(string.Format("Number of SNPs finally used {0}; number of SNP sites finally used {1}", snpCountAll, snpSiteCountAll));
            reportInfo.AppendLine();
            reportInfo.AppendLine("Settings used");
            reportInfo.AppendLine(string.Format("Assign sequence quality scores to SNPs {0} - Alignment quality scores are always assigned", (isAssigningSequenceQuality ? "yes" : "no")));
            reportInfo.AppendLine(string.Format("Alignment quality assessment method: {0}", (settings.Use454Settings ? "454-adapted" : "normal")));
            reportInfo.AppendLine(string.Format("Minimum frequency of an allele in counts {0}", settings.MinAllelFrequency));
            reportInfo.AppendLine(string.Format("Minimum frequency of an allele in percent of the coverage {0:f}", settings.MinAlleleFrequencyPercent));
            reportInfo.AppendLine(string.Format("Minimum alleles {0}; Maximum alleles {1}; Only alleles meeting the minimum frequency constrained are considered ", settings.MinAlleles, settings.MaxAlleles));
            reportInfo.AppendLine(string.Format("Minum coverage of a SNP site {0} (tags mapping to SNP site)", settings.MinCoverageOfSite));
            // The assessor is printed through its ToString.
            reportInfo.AppendLine(string.Format("SNP alignment quality assessement method {0}; SNP neighborhood for alignment quality {1}", alignmentQualityAssessment.ToString(), settings.NeighborhoodAlignmentQuality));
            if (isAssigningSequenceQuality)
                reportInfo.AppendLine(string.Format("SNP neighborhood for sequence quality {0}", settings.NeighborhoodSequenceQuality));
            reportInfo.AppendLine();
            reportInfo.AppendLine("Files investigated");
            // Only file names are listed, without directories.
            foreach (string file in settings.FilesContainingAlignments)
                reportInfo.AppendLine(Path.GetFileName(file));
            if (isAssigningSequenceQuality) {
                reportInfo.AppendLine();
                reportInfo.AppendLine("Sequence quality files");
                foreach (string file in settings.FilesContainingTheSequenceQuality)
                    reportInfo.AppendLine(Path.GetFileName(file));
            }
            // The finished report goes only to Report subscribers; the SNP output file is already
            // closed by now.
            Report.Invoke(reportInfo);
        }
    }
}
