/*
 * Loads SSR files or SSR couple files in its constructor, choosing a reader by each file's
 * extension. It accumulates the SSRs, the couples and summed file totals. The subset starts as
 * every SSR, and SetSubset replaces it with a filtered copy. GetAnalysis, Export and
 * GetSubsetPositionables then read either that subset or the loaded couples, depending on whether
 * any couple file was loaded. Loaded couples are never narrowed by SetSubset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Bio.IO.Repetitive.Microsat;
using Bio.Repetitive.Microsat;
using Bio.Repetitive.Microsat.Statistics;
using Bio.Seq;

namespace GalteVio
{
    /// <summary>
    /// Model of the SSR statistic mode: the loaded SSRs (or SSR couples), the subset chosen from them, its statistics and its export.
    /// </summary>
    public class Model_SSRStatistic
    {
        /// <summary>
        /// Kept as given; the files are not read again after construction.
        /// </summary>
        private string[] microsatelliteFiles;
        /// <summary>
        /// Grows across all files in the order they are given.
        /// </summary>
        private List<SSR> ssrs = new List<SSR>();
        /// <summary>
        /// Starts as the same list instance as ssrs; SetSubset always builds a new list, so the
        /// full set itself is never filtered.
        /// </summary>
        private List<SSR> subset;
        /// <summary>
        /// Filled only from .ssrCou files and never filtered by SetSubset.
        /// </summary>
        private List<SSRCouple> couples = new List<SSRCouple>();
        /// <summary>
        /// Starts at its default; AddInfo sums each file's totals into it.
        /// </summary>
        private OverallInfo sequenceSummaryInfo;
        /// <summary>
        /// Set once any .ssrCou file has been read, even when the other files hold SSRs; from then
        /// on, listing, motif statistics and SSR export of the subset give way to couples.
        /// </summary>
        private bool couplesLoaded;

        /// <summary>
        /// Reads every file in the format of its extension; .ssrCou files hold SSR couples.
        /// </summary>
        /// <param name="files">The SSR files.</param>
        public Model_SSRStatistic(string[] files)
        {
            this.microsatelliteFiles = files;

            foreach (string file in files)
            {
                // The using block disposes each stream after its file, even when reading throws.
                using (StreamReader sr = new StreamReader(file))
                {
                    // The comparison ignores case, so ".SSRCOU" also loads couples.
                    if (string.Equals(Path.GetExtension(file), ".ssrCou", StringComparison.OrdinalIgnoreCase))
                    {
                        this.ReadCouples(new SSRCoupleReader(sr));
                    }
                    else
                    {
                        // Other extensions go through SSRUtility to a file mode; GetSSRReader
                        // falls back to the ModifiedSputnik2 reader for any mode it does not list.
                        this.ReadSSRs(GetSSRReader(SSRUtility.GetSSRFileModeFromExtension(Path.GetExtension(file)), sr));
                    }
                }
            }

            // Until SetSubset is called, the subset is every loaded SSR.
            this.subset = this.ssrs;
        }

        public string[] MicrosatelliteFiles
        {
            get { return this.microsatelliteFiles; }
        }

        public int SSRTotalCount
        {
            get { return this.ssrs.Count; }
        }

        public int SSRSubsetCount
        {
            get { return this.subset.Count; }
        }

        public int SSRCoupleCount
        {
            get { return this.couples.Count; }
        }

        /// <summary>
        /// Nucleotide and sequence totals of all loaded files (the Sputnik formats hold none).
        /// </summary>
        public OverallInfo SequenceSummaryInfo
        {
            get { return this.sequenceSummaryInfo; }
        }

        /// <summary>
        /// Gets a value indicating whether SSR couples (.ssrCou) were loaded.
        /// </summary>
        public bool CouplesLoaded
        {
            get { return this.couplesLoaded; }
        }

        /// <summary>
        /// The subset holds the SSRs whose motif length lies within the boundaries and whose score reaches the minimum score.
        /// </summary>
        public void SetSubset(SSRSubsetBoundary boundaries)
        {
            // Builds a fresh list from the full set each time, so widening the boundaries after
            // narrowing them brings SSRs back.
            this.subset = new List<SSR>();

            foreach (SSR ssr in this.ssrs)
            {
                // All three bounds are inclusive: with lower 2, upper 4 and minimum score 10, an
                // SSR with motif length 2 and score 10 is kept, one with length 5 is dropped, and
                // one with length 3 and score 9 is dropped.
                if (ssr.MotifLength >= boundaries.lowerBoundary && ssr.MotifLength <= boundaries.upperBoundary && ssr.Score >= boundaries.minimumScore)
                {
                    this.subset.Add(ssr);
                }
            }
        }

        /// <summary>
        /// The statistics of the subset chosen by the parameters, or the subset sorted by parameters.ssrSortMode;
        /// for loaded couples, their motif association statistics.
        /// </summary>
        public StringBuilder GetAnalysis(SSRStatisticParameters parameters, bool displayStatistics)
        {
            StringBuilder analysis = new StringBuilder();
            SSRStatistics_DetailLevel level = parameters.statisticDetailLevel;

            // Listing mode applies only to SSRs with statistics display off; sorting a copy leaves
            // the subset's order untouched.
            if (this.couplesLoaded == false && displayStatistics == false)
            {
                List<SSR> sorted = new List<SSR>(this.subset);
                sorted.Sort(new SSR.SSRSort(parameters.ssrSortMode));

                analysis.AppendLine(SSR.ToStringHeader());
                foreach (SSR ssr in sorted)
                {
                    analysis.AppendLine(ssr.ToString());
                }

                return analysis;
            }

            // With couples loaded, the motif and length sections are skipped and only association
            // statistics can appear.
            if (this.couplesLoaded == false)
            {
                SSR_StatisticsProvider provider = new SSR_StatisticsProvider(this.subset, this.sequenceSummaryInfo);

                // The fully and partially standardized flags are independent; with both set, two
                // sections are added.
                if (parameters.displayMotifStatistics && parameters.motifStat_FS)
                {
                    this.AppendMotifStatistics(analysis, provider, SSRStandardization_Degree.Fully, parameters);
                }

                if (parameters.displayMotifStatistics && parameters.motifStat_PS)
                {
                    this.AppendMotifStatistics(analysis, provider, SSRStandardization_Degree.Partially, parameters);
                }

                if (parameters.displayMotifLengthStatistics)
                {
                    analysis.AppendLine("Motif length statistics");
                    analysis.AppendLine(SSRStatisticMotifLengthInfo.ToStringHeader(level));
                    foreach (SSRStatisticMotifLengthInfo lengthInfo in provider.GetSSRStatisticMotifLengthInfo())
                    {
                        analysis.AppendLine(lengthInfo.ToString(level));
                    }

                    analysis.AppendLine();
                }
            }

            // For SSRs the couples are formed from the current subset; for loaded couples they are
            // used as read, filtered only by subtype.
            if (parameters.displayMotifAssociationStatistics)
            {
                SSRCouple_StatisticsProvider coupleProvider = new SSRCouple_StatisticsProvider(this.GetCouples(parameters), this.sequenceSummaryInfo);

                if (parameters.motifAssoc_FS)
                {
                    this.AppendMotifAssociationStatistics(analysis, coupleProvider, MotifAssociationType.FullyStandardized, parameters);
                }

                if (parameters.motifAssoc_CS)
                {
                    this.AppendMotifAssociationStatistics(analysis, coupleProvider, MotifAssociationType.ConformationStandardized, parameters);
                }

                if (parameters.motifAssoc_PSB)
                {
                    this.AppendMotifAssociationStatistics(analysis, coupleProvider, MotifAssociationType.PartiallyStandardizedBothStrands, parameters);
                }

                if (parameters.motifAssoc_PSS)
                {
                    this.AppendMotifAssociationStatistics(analysis, coupleProvider, MotifAssociationType.PartiallyStandardized, parameters);
                }
            }

            // Empty when no section flag is set.
            return analysis;
        }

        /// <summary>
        /// Writes the subset in the format of the file's extension; .ssrCou writes the couples of the subset.
        /// </summary>
        public void Export(string file, SSRStatisticParameters parameters)
        {
            if (string.Equals(Path.GetExtension(file), ".ssrCou", StringComparison.OrdinalIgnoreCase))
            {
                // Overwrites the file (append is false) and writes ASCII.
                using (StreamWriter sw = new StreamWriter(file, false, Encoding.ASCII))
                {
                    SSRCoupleWriter coupleWriter = new SSRCoupleWriter(sw);
                    // When no couples are loaded, this writes the couples formed from the subset
                    // within the association distance.
                    coupleWriter.WriteCouples(this.GetCouples(parameters));
                    coupleWriter.WriteInfo(this.sequenceSummaryInfo);
                }
            }
            else
            {
                SSRFileMode fileMode = SSRUtility.GetSSRFileModeFromExtension(Path.GetExtension(file));

                using (StreamWriter sw = new StreamWriter(file, false, Encoding.ASCII))
                {
                    ISSRWriter writer = SSRUtility.SSRWriterFactory(fileMode, sw);
                    // Writes the subset only, but the info appended after it holds the totals of
                    // all loaded files.
                    writer.WriteSSRs(this.subset);
                    writer.WriteInfo(this.sequenceSummaryInfo);
                }
            }
        }

        /// <summary>
        /// The subset's SSRs, or the loaded couples, for flank extraction.
        /// </summary>
        public List<IPositionable> GetSubsetPositionables()
        {
            // Loaded couples are returned whole, whatever the subset boundaries.
            if (this.couplesLoaded)
            {
                return new List<IPositionable>(this.couples);
            }

            // A new list, so the caller can change it without changing the subset; the elements
            // themselves are shared.
            return new List<IPositionable>(this.subset);
        }

        /// <summary>
        /// The loaded couples, or the couples formed from the subset within parameters.maxDistanceForAssociation,
        /// of the subtype parameters.couplesSubtype.
        /// </summary>
        private List<SSRCouple> GetCouples(SSRStatisticParameters parameters)
        {
            // Loaded couples skip both the subset and the distance limit.
            List<SSRCouple> candidates = this.couplesLoaded ? this.couples : SSRClusterUtility.GetSSRCouples(this.subset, parameters.maxDistanceForAssociation);
            List<SSRCouple> picked = new List<SSRCouple>();

            foreach (SSRCouple couple in candidates)
            {
                // All keeps every couple; Homocouples keeps those where Is_SSRHomoCouple is true;
                // any other subtype keeps those where it is false.
                if (parameters.couplesSubtype == SSRStatisticParameters.CoupleSubtype.All || couple.Is_SSRHomoCouple == (parameters.couplesSubtype == SSRStatisticParameters.CoupleSubtype.Homocouples))
                {
                    picked.Add(couple);
                }
            }

            return picked;
        }

        /// <summary>
        /// The motif groups of the given standardization with at least the minimum count, most frequent first.
        /// </summary>
        private void AppendMotifStatistics(StringBuilder analysis, SSR_StatisticsProvider provider, SSRStandardization_Degree standardization, SSRStatisticParameters parameters)
        {
            List<SSRStatisticMotifInfo> motifInfos = provider.GetSSRStatisticMotifInfo(standardization);
            motifInfos.Sort(new SSRStatisticMotifInfo.SSRStatisticMotifInfoSort(SSRStatisticMotifInfo.SSRStatisticMotifInfoSortMode.TotalCount));

            analysis.AppendLine("Motif statistics - " + standardization + " standardized");
            analysis.AppendLine(SSRStatisticMotifInfo.ToStringHeader(parameters.statisticDetailLevel));
            foreach (SSRStatisticMotifInfo motifInfo in motifInfos)
            {
                // The threshold is checked per row while appending; e.g. with a minimum of 3, a
                // motif counted twice is left out.
                if (motifInfo.Count >= parameters.minimumFrequencyInCount)
                {
                    analysis.AppendLine(motifInfo.ToString(parameters.statisticDetailLevel));
                }
            }

            analysis.AppendLine();
        }

        /// <summary>
        /// The motif associations of the given type with at least the minimum count, most frequent first.
        /// </summary>
        private void AppendMotifAssociationStatistics(StringBuilder analysis, SSRCouple_StatisticsProvider provider, MotifAssociationType associationType, SSRStatisticParameters parameters)
        {
            analysis.AppendLine("Motif association statistics - " + associationType);
            analysis.AppendLine(SSRStatisticMotifAssociation.ToStringHeader(parameters.statisticDetailLevel));
            // Rows are appended in the order the provider returns them; no sort is applied here.
            foreach (SSRStatisticMotifAssociation association in provider.GetMotifAssociationStatistics(associationType))
            {
                if (association.Count >= parameters.minimumFrequencyInCount)
                {
                    analysis.AppendLine(association.ToString(parameters.statisticDetailLevel));
                }
            }

            analysis.AppendLine();
        }

        private void ReadSSRs(ISSRReader reader)
        {
            List<SSR> read;

            // An empty batch ends the reading.
            while ((read = reader.ReadSSRs()).Count > 0)
            {
                this.ssrs.AddRange(read);
            }

            // Totals are added only when the reader reports them ready; files without them add
            // nothing.
            if (reader.IsInfoReady)
            {
                this.AddInfo(reader.ReadInfo());
            }
        }

        private void ReadCouples(SSRCoupleReader reader)
        {
            List<SSRCouple> read;

            while ((read = reader.ReadCouples()).Count > 0)
            {
                this.couples.AddRange(read);
            }

            if (reader.IsInfoReady)
            {
                this.AddInfo(reader.ReadInfo());
            }

            // Set after reading, even if the file held no couples.
            this.couplesLoaded = true;
        }

        private void AddInfo(OverallInfo info)
        {
            // Only the nucleotide and file counts are summed into the running totals.
            this.sequenceSummaryInfo.nucleotideCount += info.nucleotideCount;
            this.sequenceSummaryInfo.fileCount += info.fileCount;
        }

        private static ISSRReader GetSSRReader(SSRFileMode fileMode, StreamReader sr)
        {
            // The default branch covers ModifiedSputnikII and any other mode value.
            switch (fileMode)
            {
                case SSRFileMode.GalteVio:
                    return new SSRReaderGalteVio(sr);
                case SSRFileMode.TabDelimited:
                    return new SSRReaderTabDelimited(sr);
                case SSRFileMode.Sputnik:
                    return new SSRReaderSputnik(sr);
                case SSRFileMode.ModifiedSputnikI:
                    return new SSRReaderModifiedSputnik1(sr);
                default:
                    return new SSRReaderModifiedSputnik2(sr);
            }
        }
    }
}
