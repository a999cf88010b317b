/*
 * Holds the SSR couples that share one standardized motif association and derives summary
 * statistics from them for tab-separated reports. Add stores a couple and keeps a running distance
 * total. Each per-motif average walks the list and first switches every couple to this group's
 * association type, so the standardized lengths, mismatches and GC counts it reads belong to that
 * type. The couples are shared objects, so the switch stays in effect for other readers.
 * ToStringHeader and ToString produce matching Basic or Detailed rows, and the nested comparer
 * orders groups by count, largest first.
 */
using System;
using System.Collections.Generic;
using Bio.Seq;


namespace Bio.Repetitive.Microsat.Statistics
{
    /// <summary>
    /// List with SSR-Couples, standardized to the given motifassociationtype
    /// </summary>
    public class SSRStatisticMotifAssociation
    {
        #region members
        private List<SSRCouple> couples;
        /// <summary>
        /// The only constructor assigns this from a non-nullable argument, so HasValue is true for
        /// every instance.
        /// </summary>
        private OverallInfo? nucleotideInfo;
        /// <summary>
        /// Running sum of Distance that only Add updates, so AverageDistance can divide once
        /// instead of looping; couples put straight into the list returned by GetAssociation are
        /// not counted here.
        /// </summary>
        private int totalDistanze = 0;
        private MotifAssociationType activeMotifAssociation;
        /// <summary>
        /// Cache for the group's key; it stays null until it is first read on a non-empty group.
        /// </summary>
        private string motifAssociation = null;
        #endregion members

        /// <summary>
        /// Groups start empty, and their association type and nucleotide totals stay fixed for the
        /// group's lifetime.
        /// </summary>
        public SSRStatisticMotifAssociation(MotifAssociationType activeMotifAssociation,OverallInfo nucleotideInfo)
        {
            this.couples = new List<SSRCouple>();
            this.nucleotideInfo = nucleotideInfo;
            this.activeMotifAssociation = activeMotifAssociation;
        }

        #region properties
        /// <summary>
        /// Get motifassociation
        /// </summary>
        public List<SSRCouple> GetAssociation
        {
            get { return couples; }
        }
        /// <summary>
        /// Gets the motifassociation
        /// </summary>
        public string MotifAssociation
        {
            get
            {
                // The key is computed once from the first couple; later changes to the couples or
                // to their degree do not refresh it.
                if (this.motifAssociation == null)
                {
                    // An empty group returns null without caching, so the key is worked out on the
                    // first read after an Add.
                    if (this.Count == 0)
                        return null;
                    else
                    {
                        // All couples in a group share this key, so the first one, switched to
                        // this group's type, stands for the whole group.
                        this.couples[0].ActiveStandardizationDegree = this.activeMotifAssociation;
                        
                        this.motifAssociation = this.couples[0].Motif_ActiveStandardization;
                    }
                }
                return this.motifAssociation;
            }
        }
        /// <summary>
        /// Gets the average count of files per SSR-couple
        /// </summary>
        public double? FilesPerMotifAssociation
        {
            get
            {
                if (!this.nucleotideInfo.HasValue)
                    return null;

                // Files divided by couples in this group, e.g. 4 files and 20 couples give 0.2; a
                // default OverallInfo has a file count of zero, which gives 0.
                return (double)this.nucleotideInfo.Value.fileCount/(double)this.Count;
            }
        }
        /// <summary>
        /// Gets the activemotifassociationtype
        /// </summary>
        public MotifAssociationType ActiveMotifAssociation
        {
            get { return this.activeMotifAssociation; }
        }
        #endregion properties

        #region methods

        public void Add(SSRCouple addCouple)
        {
            // Updating the total here is what lets AverageDistance skip a loop.
            this.totalDistanze +=addCouple.Distance;
            this.couples.Add(addCouple);
        }
        public int Count
        {
            get { return this.couples.Count; }
        }
        /// <summary>
        /// Gets the average distance between SSR-Couples
        /// </summary>
        public double AverageDistance
        {
            get 
            {
                // Mean distance per couple; for an empty group this is 0.0 / 0.0, which is NaN in
                // double arithmetic.
                return (double)this.totalDistanze / (double)this.Count;
            }
        }

        /// <summary>
        /// Gets the average SSR-Couple count density per million nucleotides
        /// </summary>
        public double? AverageCountsPerMbp
        {
            get 
            {
                // Returns null when the nucleotide total is zero, as it is for a default
                // OverallInfo.
                if (this.nucleotideInfo.Value.nucleotideCount == 0)
                    return null;

                // Equals Count × 1,000,000 / nucleotideCount: e.g. 50 couples over 10,000,000
                // nucleotides give 200,000 nucleotides per couple, and 1,000,000 / 200,000 = 5
                // couples per Mbp.
                return 1000000 / ((double)this.nucleotideInfo.Value.nucleotideCount / (double)this.Count);
            }
        }

        public double? AverageLengthFirstMotif
        {
            get
            {
                // The sum is nullable, so lifted addition carries a null through: one couple with
                // a null standardized length makes the whole average null.
                double? totalLength = 0.0;

                if (this.Count == 0)
                    return null;

                foreach (SSRCouple couple in this.couples)
                {
                    // Each couple is switched to this group's type before it is read, because its
                    // standardized length depends on the active degree.
                    if ((!couple.ActiveStandardizationDegree.HasValue) || (couple.ActiveStandardizationDegree.Value != this.activeMotifAssociation))
                        couple.ActiveStandardizationDegree = this.activeMotifAssociation;

                    totalLength += couple.LengtForStandardized_First;
                }

                // Null-lifted division gives the plain mean of the first-motif lengths.
                return totalLength / this.Count;
            }
        }

        public double? AverageLengthSecondMotif
        {
            get
            {
                double? totalLength = 0.0;

                if (this.Count == 0)
                    return null;

                foreach (SSRCouple couple in this.couples)
                {
                    if ((!couple.ActiveStandardizationDegree.HasValue) || (couple.ActiveStandardizationDegree.Value != this.activeMotifAssociation))
                        couple.ActiveStandardizationDegree = this.activeMotifAssociation;

                    totalLength += couple.LengtForStandardized_Second;
                }

                return totalLength / this.Count;
            }
        }

        public double? AverageMismatchesFirstMotif
        {
            get
            {
                double? totalMismatches = 0.0;

                if (this.Count == 0)
                    return null;

                foreach (SSRCouple couple in this.couples)
                {
                    if ((!couple.ActiveStandardizationDegree.HasValue) || (couple.ActiveStandardizationDegree.Value != this.activeMotifAssociation))
                        couple.ActiveStandardizationDegree = this.activeMotifAssociation;

                    totalMismatches += couple.MismatchesForStandardized_First;
                }

                // .Value unwraps the sum before dividing, while the length averages keep the
                // nullable result.
                return totalMismatches.Value / this.Count;
            }
        }

        public double? AverageMismatchesSecondMotif
        {
            get
            {
                double? totalMismatches = 0;

                if (this.Count == 0)
                    return null;

                foreach (SSRCouple couple in this.couples)
                {
                    if ((!couple.ActiveStandardizationDegree.HasValue) || (couple.ActiveStandardizationDegree.Value != this.activeMotifAssociation))
                        couple.ActiveStandardizationDegree = this.activeMotifAssociation;

                    totalMismatches += couple.MismatchesForStandardized_Second;
                }

                return (double)totalMismatches / (double)this.Count;
            }
        }


        public double? AverageGcContentFirstMotif
        {
            get
            {
                double? gcCount = 0;

                if (this.Count == 0)
                    return null;

                foreach (SSRCouple couple in this.couples)
                {
                    if ((!couple.ActiveStandardizationDegree.HasValue) || (couple.ActiveStandardizationDegree.Value != this.activeMotifAssociation))
                        couple.ActiveStandardizationDegree = this.activeMotifAssociation;

                    gcCount += couple.GcCount_ForStandardized_First;
                }

                // The GC sum over Count, divided by the mean length, equals total GC over total
                // length: GC counts 4 and 2 with lengths 10 and 6 give 3 / 8 = 0.375 = 6 / 16.
                // AverageLengthFirstMotif walks the couples a second time.
                return gcCount.Value / this.Count / this.AverageLengthFirstMotif.Value;

            }
        }

        public double? AverageGcContentSecondMotif
        {
            get
            {
                double? gcCount = 0;

                if (this.Count == 0)
                    return null;

                foreach (SSRCouple couple in this.couples)
                {
                    if ((!couple.ActiveStandardizationDegree.HasValue) || (couple.ActiveStandardizationDegree.Value != this.activeMotifAssociation))
                        couple.ActiveStandardizationDegree = this.activeMotifAssociation;
                    
                    gcCount += couple.GcCount_ForStandardized_Second;
                }

                // Same ratio as for the first motif, here using the second motif's GC counts and
                // lengths.
                return (gcCount / this.Count) / this.AverageLengthSecondMotif.Value;
            }
        }

        public double? AverageStdDeviationLengthFirstMotif
        {
            get
            {
                double? stdDev = 0;
                // The mean also detects an empty group: it is null only when there are no couples
                // or a length is null, and then this returns null too.
                double? avLength = this.AverageLengthFirstMotif;

                if (!avLength.HasValue)
                    return null;

                foreach (SSRCouple couple in this.couples)
                {
                    if ((!couple.ActiveStandardizationDegree.HasValue) || (couple.ActiveStandardizationDegree.Value != this.activeMotifAssociation))
                        couple.ActiveStandardizationDegree = this.activeMotifAssociation;

                    // Squared deviation from the mean; .Value requires every couple's length to be
                    // set by this point.
                    stdDev += Math.Pow(couple.LengtForStandardized_First.Value - avLength.Value, 2);
                }
                // Population standard deviation, dividing by Count and not Count − 1: lengths 10
                // and 14 give mean 12, squares 4 + 4 = 8, 8 / 2 = 4, root 2.
                return Math.Sqrt((double)stdDev / (double)this.Count);
            }
        }

        public double? AverageStdDeviationLengthSecondMotif
        {
            get
            {
                double? stdDev = 0;
                double? avLength = this.AverageLengthSecondMotif;

                if (!avLength.HasValue)
                    return null;

                foreach (SSRCouple couple in this.couples)
                {
                    if ((!couple.ActiveStandardizationDegree.HasValue) || (couple.ActiveStandardizationDegree.Value != this.activeMotifAssociation))
                        couple.ActiveStandardizationDegree = this.activeMotifAssociation;

                    stdDev += Math.Pow(couple.LengtForStandardized_Second.Value - avLength.Value, 2);
                }
                // Same population formula as for the first motif.
                return Math.Sqrt((double)stdDev / (double)this.Count);
            }
        }

        #region tostring method
        /// <summary>
        /// Writes the headerline for the tostring methode
        /// </summary>
        /// <param name="details"></param>
        /// <returns></returns>
        public static string ToStringHeader(SSRStatistics_DetailLevel details)
        {
            string writeString = "";

            // The column order here must match the argument order in ToString; any unknown detail
            // level gets the Detailed layout.
            switch (details)
            {
                case SSRStatistics_DetailLevel.Basic:
                    writeString += "MotifAssociation";
                    writeString += "\tCounts";
                    writeString += "\tAverageDistance";
                    writeString += "\tAv.lengthFirst";
                    writeString += "\tAv.lengthSecond";
                    writeString += "\tAv.MismatchesFirst";
                    writeString += "\tAv.MismatchesSecond";
                    writeString += "\tCounts/Mbp";
                    break;

                case SSRStatistics_DetailLevel.Detailed:
                default:
                    writeString += "MotifAssociation";
                    writeString += "\tCounts";
                    writeString += "\tAverageDistance";
                    writeString += "\tAv.lengthFirst";
                    writeString += "\tAv.lengthSecond";
                    writeString += "\tAv.MismatchesFirst";
                    writeString += "\tAv.MismatchesSecond";
                    writeString += "\tCounts/Mbp";
                    writeString += "\tGC-ContFirst";
                    writeString += "\tGC-ContSecond";
                    writeString += "\tStd-DevLengthFirst";
                    writeString += "\tStd-DevLengthSecond";
                    writeString += "\tFiles/SSR-couple";
                    break;
            }

            return writeString;
        }

        /// <summary>
        /// Creates a string for SSRStatisticMotifAssociation object
        /// </summary>
        /// <param name="details"></param>
        /// <returns>string for SSRStatistics_DetailLevel argument</returns>
        public string ToString(SSRStatistics_DetailLevel details)
        {
            switch (details)
            {
                case SSRStatistics_DetailLevel.Basic:
                    // Eight columns in Basic header order; negative widths left-align, positive
                    // ones right-align, and :f prints fixed-point. String.Format prints a null
                    // nullable value as an empty field, so the tab layout stays intact.
                    return String.Format("{0,-13}\t{1,5}\t{2,6:f}\t{3,5:f}\t{4,5:f}\t{5,4:f}\t{6,4:f}\t{7,5:f}",
                        this.MotifAssociation, this.Count, this.AverageDistance,this.AverageLengthFirstMotif,
                        this.AverageLengthSecondMotif,this.AverageMismatchesFirstMotif, this.AverageMismatchesSecondMotif,
                        this.AverageCountsPerMbp);
                    
                case SSRStatistics_DetailLevel.Detailed:
                default:
                    // Thirteen columns, one per Detailed header name and in the same order; the GC
                    // and standard-deviation properties each walk the couples again, so one row
                    // reads the couple list several times.
                    return String.Format("{0,-13}\t{1,5}\t{2,6:f}\t{3,5:f}\t{4,5:f}\t{5,4:f}\t{6,4:f}\t{7,5:f}\t{8,3:f}\t{9,3:f}\t{10,4:f}\t{11,4:f}\t{12,6:f}",
                        this.MotifAssociation, this.Count, this.AverageDistance, this.AverageLengthFirstMotif,
                        this.AverageLengthSecondMotif, this.AverageMismatchesFirstMotif, this.AverageMismatchesSecondMotif,
                        this.AverageCountsPerMbp, this.AverageGcContentFirstMotif, this.AverageGcContentSecondMotif,
                        this.AverageStdDeviationLengthFirstMotif,this.AverageStdDeviationLengthSecondMotif,
                        this.FilesPerMotifAssociation);
                    
            }
        }
        #endregion tostring method

        #endregion methods

        #region specific methods

        // <sumary>
        // This class sorts the microsatellite motif associations by their count, descending
        // </sumary>
        public class SSRStatisticMotifAssociationSort : IComparer<SSRStatisticMotifAssociation>
        {
            /// <summary>
            /// The comparison is reversed so that larger counts sort first; equal counts return 0,
            /// and List.Sort does not keep their input order.
            /// </summary>
            int IComparer<SSRStatisticMotifAssociation>.Compare(SSRStatisticMotifAssociation mX, SSRStatisticMotifAssociation mY)
            {
                if (mX.Count < mY.Count) return 1;
                else
                    if (mX.Count > mY.Count) return -1;
                    else
                        return 0;
            }

        }
        #endregion SpecificMethods
    }
}
