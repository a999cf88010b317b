using System;
using System.Collections.Generic;
using Bio.Seq;

namespace Bio.Repetitive.Microsat
{
    #region SSRCouple

    /// <summary>
    /// A couple consists of two Microsatellites, written as .on parentNameString
    /// example: ("AAAAAAAAAAAAAA...").(10:-:0).N.(15:-:35).("TATATATATATAT...").(10:-:60)
    /// </summary>
    public class SSRCouple : NucleotideSequence_Base
    {
        #region Fields

        /// <summary>
        /// The first SSR
        /// </summary>
        private SSR first;

        /// <summary>
        /// The second SSR
        /// </summary>
        private SSR second;

        /// <summary>
        /// The distance between the first and second Microsatellite
        /// </summary>
        private int distanceBetweenSSRs;

        /// <summary>
        /// The fully standardized motif of this couple
        /// </summary>
        private string fullyStandardized;

        /// <summary>
        /// The conformation standardized motif of this couple
        /// </summary>
        private string conformationStandardized;

        /// <summary>
        /// The partially standardized both stranded (sense and antisense) motif of this compound microsatellite
        /// </summary>
        private string partiallyStandardizedBothStrands;

        /// <summary>
        /// The partially standardized motif of this compound microsatellite
        /// </summary>
        private string partiallyStandardized;

        /// <summary>
        /// The length for the standardized motif of the first SSR of this couple
        /// </summary>
        private double? lengthFirst;

        /// <summary>
        /// The length of the standardized motif of the second SSR of this couple
        /// </summary>
        private double? lengthSecond;

        /// <summary>
        /// The mismatches for the standardized motif of the first SSR of this couple
        /// </summary>
        private double? mismatchesFirst;

        /// <summary>
        /// The mismatches for the standardized motif of the second SSR of this couple
        /// </summary>
        private double? mismatchesSecond;

        /// <summary>
        /// The gc-count for the standardized motif of the first SSR of this couple
        /// </summary>
        private double? gcFirst;

        /// <summary>
        /// The gc-count for the standardized motif of the second SSR of this couple
        /// </summary>
        private double? gcSecond;

        /// <summary>
        /// A value indicating the standardization degree which is actually in use for all standardized methods and fields
        /// </summary>
        private MotifAssociationType? motifAssociationType;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SSRCouple" /> class.
        /// </summary>
        /// <param name="firstSSR">The first Microsatellite.</param>
        /// <param name="secondSSR">The second Microsatellite.</param>
        /// <exception cref="System.Exception">
        /// Mistake during SSR-couple creating process, the name of the parent sequence is different
        /// or
        /// Mistake during SSR-couple creating process, the two SSRs are overlapping
        /// </exception>
        public SSRCouple(SSR firstSSR, SSR secondSSR)
            : base()
        {
            // Both repeats must come from the same parent sequence; positions from different
            // sequences cannot be compared.
            if (firstSSR.ParentName.Equals(secondSSR.ParentName) == false)
            {
                throw new Exception("Mistake during SSR-couple creating process, the name of the parent sequence is different");
            }

            this.ParentName = firstSSR.ParentName;

            string spacerString;
            int i;

            // The overlap test runs only after the parent check, so a cross-sequence pair is
            // always reported as a parent mismatch. It looks at whether an end of the second
            // repeat lies inside the first, or the second repeat fully encloses the first.
            if ((secondSSR.Start >= firstSSR.Start && secondSSR.Start <= firstSSR.End) || (secondSSR.End >= firstSSR.Start && secondSSR.End <= firstSSR.End) || (secondSSR.Start < firstSSR.Start && secondSSR.End > firstSSR.End))
            {
                throw new Exception("Mistake during SSR-couple creating process, the two SSRs are overlapping");
            }

            // The order is normalised by start position, so callers may pass the two repeats
            // either way round. First always ends up as the upstream repeat, which Start, End,
            // Distance and the joined sequence rely on.
            if (secondSSR.Start < firstSSR.Start)
            {
                SSR temp = firstSSR;
                firstSSR = secondSSR;
                secondSSR = temp;
            }

            this.first = firstSSR;
            this.second = secondSSR;

            // Distance is second start minus first end, so adjacent repeats give 1. Example: first
            // ends at 10, second starts at 15, distance 5.
            this.distanceBetweenSSRs = (int)(this.second.Start - this.first.End);

            spacerString = string.Empty;

            // The spacer holds distance minus one "N" characters, the bases strictly between the
            // two repeats. For distance 5 that is 4 bases; adjacent repeats get an empty spacer.
            for (i = 0; i < this.distanceBetweenSSRs - 1; i++)
            {
                spacerString += "N";
            }

            // The joined sequence is first repeat, then spacer, then second repeat, so its length
            // equals End minus Start plus one when positions are inclusive.
            this.Sequence = SequenceFactory.GetSmallSequence(this.first.Sequence + spacerString + this.second.Sequence);
        }
        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets the distance between the two SSRs of the couple.
        /// </summary>
        public int Distance
        {
            get { return this.distanceBetweenSSRs; }
        }

        /// <summary>
        /// Gets the first microsatellite.
        /// </summary>
        public SSR First
        {
            get { return this.first; }
        }

        /// <summary>
        /// Gets the start position of this SSRCouple in the sequence.
        /// </summary>
        public override int? Start
        {
            get { return this.first.Start; }
        }

        /// <summary>
        /// Gets the end position of this SSRCouple in the sequence.
        /// </summary>
        public override int? End
        {
            get { return this.second.End; }
        }

        /// <summary>
        /// Gets the second microsatellite.
        /// </summary>
        public SSR Second
        {
            get { return this.second; }
        }

        /// <summary>
        /// Gets a value indicating whether this SSRCouple is a homo-couple.
        /// </summary>
        /// <value><c>true</c> if this instance is a homo-couple; otherwise, <c>false</c>.</value>
        public bool Is_SSRHomoCouple
        {
            // Homo means equal partially standardized motifs, so the same motif seen on opposite
            // strands does not count as homo here.
            get { return this.first.Motif_PartiallyStandardized == this.second.Motif_PartiallyStandardized; }
        }

        /// <summary>
        /// Gets or sets the action standardization degree that this SSRCouple has to use in methods or fields.
        /// </summary>
        /// <value>The action standardization degree that is actually in use.</value>
        public MotifAssociationType? ActiveStandardizationDegree
        {
            get { return this.motifAssociationType; }

            set
            {
                // Cached length, mismatch and GC values depend on the standardization degree, so
                // they are cleared only when the degree really changes. Setting the same value
                // again keeps the cache.
                if (this.motifAssociationType != value)
                {
                    this.motifAssociationType = value;

                    // reset every action containing variable
                    this.lengthFirst = null;
                    this.lengthSecond = null;

                    this.mismatchesFirst = null;
                    this.mismatchesSecond = null;

                    this.gcFirst = null;
                    this.gcSecond = null;
                }
            }
        }

        /// <summary>
        /// Gets the motif fully standardized.
        /// </summary>
        public string Motif_FullyStandardized
        {
            get
            {
                // create fullyStandardized motif if not exists
                if (this.fullyStandardized == null)
                {
                    this.fullyStandardized = SSRClusterUtility.StandardizeSSRCoupleFully(this.first, this.second);
                }

                return this.fullyStandardized;
            }
        }

        /// <summary>
        /// Gets the motif conformation standardized.
        /// </summary>
        public string Motif_ConformationStandardized
        {
            get
            {
                // create conformationStandardized motif if not exists
                if (this.conformationStandardized == null)
                {
                    this.conformationStandardized = SSRClusterUtility.StandardizeSSRCoupleConformation(this.first, this.second);
                }

                return this.conformationStandardized;
            }
        }

        /// <summary>
        /// Gets the motif partially standardized in both directions.
        /// </summary>
        public string Motif_PartiallyStandardizedBothStrands
        {
            get
            {
                // create partiallyStandardizedBothStrands motif if not exists
                if (this.partiallyStandardizedBothStrands == null)
                {
                    this.partiallyStandardizedBothStrands = SSRClusterUtility.StandardizeSSRCouplePartiallyBothStrands(this.first, this.second);
                }

                return this.partiallyStandardizedBothStrands;
            }
        }

        /// <summary>
        /// Gets the motif partially standardized
        /// </summary>
        public string Motif_PartiallyStandardized
        {
            get
            {
                // create partiallyStandardized motif if not exists
                if (this.partiallyStandardized == null)
                {
                    this.partiallyStandardized = SSRClusterUtility.StandardizeSSRCouplePartially(this.first, this.second);
                }

                return this.partiallyStandardized;
            }
        }

        /// <summary>
        /// Gets the motif found.
        /// </summary>
        public string Motif_Found
        {
            // The found motif is first then second, joined by "-". The split on '-' in the
            // per-slot properties expects exactly this two-part form.
            get { return this.first.Motif_Found + "-" + this.second.Motif_Found; }
        }

        /// <summary>
        /// Gets the motif of the SSRCouple in the set degree of standardization.
        /// </summary>
        /// <exception cref="System.Exception">Mistake during determination which standardized compound SSR-motif should be returned</exception>
        public string Motif_ActiveStandardization
        {
            get
            {
                if (this.motifAssociationType == null)
                {
                    return null;
                }
                else
                {
                    // Null is handled above, so this switch only sees a set degree. An enum value
                    // with no case here throws.
                    switch (this.motifAssociationType.GetValueOrDefault())
                    {
                        case MotifAssociationType.FullyStandardized:
                            return this.Motif_FullyStandardized;

                        case MotifAssociationType.ConformationStandardized:
                            return this.Motif_ConformationStandardized;

                        case MotifAssociationType.PartiallyStandardizedBothStrands:
                            return this.Motif_PartiallyStandardizedBothStrands;

                        case MotifAssociationType.PartiallyStandardized:
                            return this.Motif_PartiallyStandardized;

                        default:
                            throw new Exception("Mistake during determination which standardized compound SSR-motif should be returned");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the motif reverse complement found.
        /// </summary>
        public string Motif_RC_Found
        {
            // On the reverse complement strand the order flips, so the second repeat's motif comes
            // first.
            get { return this.second.Motif_RC_Found + "-" + this.first.Motif_RC_Found; }
        }

        /// <summary>
        /// Gets the mismatches of both repeats together
        /// </summary>
        public int MismatchesBoth
        {
            get { return this.first.Mismatches + this.second.Mismatches; }
        }

        /// <summary>
        /// Gets the length of both repeats together
        /// </summary>
        public long LengthBoth
        {
            get { return this.first.Length + this.second.Length; }
        }

        /// <summary>
        /// Gets the length for the standardized motif of the first SSR of this couple
        /// </summary>
        /// <exception cref="System.Exception">Not one standardized motif is compareable to the used motifs</exception>
        public double? LengtForStandardized_First
        {
            get
            {
                if (this.lengthFirst == null)
                {
                    // With no degree set nothing is cached and null is returned, so a later set of
                    // the degree still computes a value.
                    if (this.motifAssociationType == null)
                    {
                        return null;
                    }
                    else
                    {
                        string[] motifs;

                        // For these three degrees the active motif may have the two repeat motifs
                        // swapped, so each half is fully standardized and matched back to
                        // whichever repeat it came from. Motifs[0] is the slot reported as
                        // "first".
                        if (this.motifAssociationType == MotifAssociationType.FullyStandardized || this.motifAssociationType == MotifAssociationType.ConformationStandardized || this.motifAssociationType == MotifAssociationType.PartiallyStandardizedBothStrands)
                        {
                            // as observation of actual motif to standardizedMotif sounds more logical first SSR is the standard and second SSR is just a reflection
                            //// the above mentioned reason is the cause for the following operation done at actual motif ///
                            // delivered values will be automatically reversed
                            //// , because only the actual sequence is available
                            motifs = this.Motif_ActiveStandardization.Split('-');
                            motifs[0] = SSRUtility.FullyStandardizeMotif(motifs[0]);
                            motifs[1] = SSRUtility.FullyStandardizeMotif(motifs[1]);

                            // When both repeats share the same fully standardized motif the slot
                            // cannot be told apart, so the mean of the two is used. Example:
                            // lengths 10 and 15 give 12.5.
                            if (this.first.Motif_FullyStandardized == this.second.Motif_FullyStandardized)
                            {
                                // mean length of both SSRs
                                this.lengthFirst = (this.first.Length + this.second.Length) / 2d;
                            }
                            else if (this.first.Motif_FullyStandardized == motifs[0])
                            {
                                // take length for first SSR
                                this.lengthFirst = this.first.Length;
                            }
                            else if (this.second.Motif_FullyStandardized == motifs[0])
                            {
                                // take length for second SSR
                                this.lengthFirst = this.second.Length;
                            }
                            else
                            {
                                // This is raised when neither repeat matches the slot motif. The
                                // value stays null, so the next read tries again and throws again.
                                throw new Exception("Not one standardized motif is compareable to the used motifs");
                            }
                        }
                        else if (this.motifAssociationType == MotifAssociationType.PartiallyStandardized)
                        {
                            // Partial standardization keeps the original order, so the first
                            // repeat maps straight to the first slot.
                            this.lengthFirst = this.first.Length;
                        }
                    }
                }

                return this.lengthFirst;
            }
        }

        /// <summary>
        /// Gets the length for the standardized motif of the second SSR of this couple
        /// </summary>
        /// <exception cref="System.Exception">Not one standardized motif is compareable to the used motifs</exception>
        public double? LengtForStandardized_Second
        {
            get
            {
                if (this.lengthSecond == null)
                {
                    if (this.motifAssociationType == null)
                    {
                        return null;
                    }
                    else
                    {
                        string[] motifs;

                        // This mirrors the first-slot logic, but it matches against motifs[1], the
                        // second half of the active motif.
                        if (this.motifAssociationType == MotifAssociationType.FullyStandardized || this.motifAssociationType == MotifAssociationType.ConformationStandardized || this.motifAssociationType == MotifAssociationType.PartiallyStandardizedBothStrands)
                        {
                            // as observation of actual motif to standardizedMotif sounds more logical first SSR is the standard and second SSR is just a reflection
                            //// the above mentioned reason is the cause for the following operation done at actual motif ///
                            // delivered values will be automatically reversed
                            //// , because only the actual sequence is available
                            motifs = this.Motif_ActiveStandardization.Split('-');
                            motifs[0] = SSRUtility.FullyStandardizeMotif(motifs[0]);
                            motifs[1] = SSRUtility.FullyStandardizeMotif(motifs[1]);

                            if (this.first.Motif_FullyStandardized == this.second.Motif_FullyStandardized)
                            {
                                // mean length of both SSRs
                                this.lengthSecond = (this.first.Length + this.second.Length) / 2d;
                            }
                            else if (this.first.Motif_FullyStandardized == motifs[1])
                            {
                                // take length for first SSR
                                this.lengthSecond = this.first.Length;
                            }
                            else if (this.second.Motif_FullyStandardized == motifs[1])
                            {
                                // take length for second SSR
                                this.lengthSecond = this.second.Length;
                            }
                            else
                            {
                                throw new Exception("Not one standardized motif is compareable to the used motifs");
                            }
                        }
                        else if (this.motifAssociationType == MotifAssociationType.PartiallyStandardized)
                        {
                            this.lengthSecond = this.second.Length;
                        }
                    }
                }

                return this.lengthSecond;
            }
        }

        /// <summary>
        /// Gets the mismatches for the standardized motif of the first SSR of this couple
        /// </summary>
        /// <exception cref="System.Exception">Not one standardized motif is compareable to the used motifs</exception>
        public double? MismatchesForStandardized_First
        {
            get
            {
                if (this.mismatchesFirst == null)
                {
                    if (this.motifAssociationType == null)
                    {
                        return null;
                    }
                    else
                    {
                        string[] motifs;

                        // This is the same slot matching as for length, applied to mismatch
                        // counts. Example: 2 and 3 mismatches with equal motifs give 2.5 in both
                        // slots.
                        if (this.motifAssociationType == MotifAssociationType.FullyStandardized || this.motifAssociationType == MotifAssociationType.ConformationStandardized || this.motifAssociationType == MotifAssociationType.PartiallyStandardizedBothStrands)
                        {
                            // as observation of actual motif to standardizedMotif sounds more logical first SSR is the standard and second SSR is just a reflection
                            //// the above mentioned reason is the cause for the following operation done at actual motif ///
                            // delivered values will be automatically reversed
                            //// , because only the actual sequence is available
                            motifs = this.Motif_ActiveStandardization.Split('-');
                            motifs[0] = SSRUtility.FullyStandardizeMotif(motifs[0]);
                            motifs[1] = SSRUtility.FullyStandardizeMotif(motifs[1]);

                            if (this.first.Motif_FullyStandardized == this.second.Motif_FullyStandardized)
                            {
                                // mean of mismatches
                                this.mismatchesFirst = (this.first.Mismatches + this.second.Mismatches) / 2d;
                            }
                            else if (this.first.Motif_FullyStandardized == motifs[0])
                            {
                                // take mismatches for first SSR
                                this.mismatchesFirst = this.first.Mismatches;
                            }
                            else if (this.second.Motif_FullyStandardized == motifs[0])
                            {
                                // take mismatches for second SSR
                                this.mismatchesFirst = this.second.Mismatches;
                            }
                            else
                            {
                                throw new Exception("Not one standardized motif is compareable to the used motifs");
                            }
                        }
                        else if (this.motifAssociationType == MotifAssociationType.PartiallyStandardized)
                        {
                            this.mismatchesFirst = this.first.Mismatches;
                        }
                    }
                }

                return this.mismatchesFirst;
            }
        }

        /// <summary>
        /// Gets the mismatches for the standardized motif of the second SSR of this couple
        /// </summary>
        /// <exception cref="System.Exception">Not one standardized motif is compareable to the used motifs</exception>
        public double? MismatchesForStandardized_Second
        {
            get
            {
                if (this.mismatchesSecond == null)
                {
                    if (this.motifAssociationType == null)
                    {
                        return null;
                    }
                    else
                    {
                        string[] motifs;

                        if (this.motifAssociationType == MotifAssociationType.FullyStandardized || this.motifAssociationType == MotifAssociationType.ConformationStandardized || this.motifAssociationType == MotifAssociationType.PartiallyStandardizedBothStrands)
                        {
                            // as observation of actual motif to standardizedMotif sounds more logical first SSR is the standard and second SSR is just a reflection
                            //// the above mentioned reason is the cause for the following operation done at actual motif ///
                            // delivered values will be automatically reversed
                            //// , because only the actual sequence is available
                            motifs = this.Motif_ActiveStandardization.Split('-');
                            motifs[0] = SSRUtility.FullyStandardizeMotif(motifs[0]);
                            motifs[1] = SSRUtility.FullyStandardizeMotif(motifs[1]);

                            if (this.first.Motif_FullyStandardized == this.second.Motif_FullyStandardized)
                            {
                                // mean of mismatches
                                this.mismatchesSecond = (this.first.Mismatches + this.second.Mismatches) / 2d;
                            }
                            else if (this.first.Motif_FullyStandardized == motifs[1])
                            {
                                // take mismatches for first SSR
                                this.mismatchesSecond = this.first.Mismatches;
                            }
                            else if (this.second.Motif_FullyStandardized == motifs[1])
                            {
                                // take mismatches for second SSR
                                this.mismatchesSecond = this.second.Mismatches;
                            }
                            else
                            {
                                throw new Exception("Not one standardized motif is compareable to the used motifs");
                            }
                        }
                        else if (this.motifAssociationType == MotifAssociationType.PartiallyStandardized)
                        {
                            this.mismatchesSecond = this.second.Mismatches;
                        }
                    }
                }

                return this.mismatchesSecond;
            }
        }

        /// <summary>
        /// Gets the gc-count for the standardized motif of the first SSR of this couple
        /// </summary>
        /// <exception cref="System.Exception">Not one standardized motif is compareable to the used motifs</exception>
        public double? GcCount_ForStandardized_First
        {
            get
            {
                if (this.gcFirst == null)
                {
                    if (this.motifAssociationType == null)
                    {
                        return null;
                    }
                    else
                    {
                        string[] motifs;

                        // This is the same slot matching, applied to C/G counts.
                        if (this.motifAssociationType == MotifAssociationType.FullyStandardized || this.motifAssociationType == MotifAssociationType.ConformationStandardized || this.motifAssociationType == MotifAssociationType.PartiallyStandardizedBothStrands)
                        {
                            // as observation of actual motif to standardizedMotif sounds more logical first SSR is the standard and second SSR is just a reflection
                            //// the above mentioned reason is the cause for the following operation done at actual motif ///
                            // delivered values will be automatically reversed
                            //// , because only the actual sequence is available
                            motifs = this.Motif_ActiveStandardization.Split('-');
                            motifs[0] = SSRUtility.FullyStandardizeMotif(motifs[0]);
                            motifs[1] = SSRUtility.FullyStandardizeMotif(motifs[1]);

                            if (this.first.Motif_FullyStandardized == this.second.Motif_FullyStandardized)
                            {
                                // mean of gc-count
                                this.gcFirst = (this.first.Count_CG + this.second.Count_CG) / 2d;
                            }
                            else if (this.first.Motif_FullyStandardized == motifs[0])
                            {
                                // take gc-count for first SSR
                                this.gcFirst = this.first.Count_CG;
                            }
                            else if (this.second.Motif_FullyStandardized == motifs[0])
                            {
                                // take gc-count for second SSR
                                this.gcFirst = this.second.Count_CG;
                            }
                            else
                            {
                                throw new Exception("Not one standardized motif is compareable to the used motifs");
                            }
                        }
                        else if (this.motifAssociationType == MotifAssociationType.PartiallyStandardized)
                        {
                            this.gcFirst = this.first.Count_CG;
                        }
                    }
                }

                return this.gcFirst;
            }
        }

        /// <summary>
        /// Gets the gc-count for the standardized motif of the second SSR of this couple
        /// </summary>
        /// <exception cref="System.Exception">Not one standardized motif is compareable to the used motifs</exception>
        public double? GcCount_ForStandardized_Second
        {
            get
            {
                if (this.gcSecond == null)
                {
                    if (this.motifAssociationType == null)
                    {
                        return null;
                    }
                    else
                    {
                        string[] motifs;

                        if (this.motifAssociationType == MotifAssociationType.FullyStandardized || this.motifAssociationType == MotifAssociationType.ConformationStandardized || this.motifAssociationType == MotifAssociationType.PartiallyStandardizedBothStrands)
                        {
                            // as observation of actual motif to standardizedMotif sounds more logical first SSR is the standard and second SSR is just a reflection
                            //// the above mentioned reason is the cause for the following operation done at actual motif ///
                            // delivered values will be automatically reversed
                            //// , because only the actual sequence is available
                            motifs = this.Motif_ActiveStandardization.Split('-');
                            motifs[0] = SSRUtility.FullyStandardizeMotif(motifs[0]);
                            motifs[1] = SSRUtility.FullyStandardizeMotif(motifs[1]);

                            if (this.first.Motif_FullyStandardized == this.second.Motif_FullyStandardized)
                            {
                                // mean of gc-count
                                this.gcSecond = (this.first.Count_CG + this.second.Count_CG) / 2d;
                            }
                            else if (this.first.Motif_FullyStandardized == motifs[1])
                            {
                                // take gc-count for first SSR
                                this.gcSecond = this.first.Count_CG;
                            }
                            else if (this.second.Motif_FullyStandardized == motifs[1])
                            {
                                // take gc-count for second SSR
                                this.gcSecond = this.second.Count_CG;
                            }
                            else
                            {
                                throw new Exception("Not one standardized motif is compareable to the used motifs");
                            }
                        }
                        else if (this.motifAssociationType == MotifAssociationType.PartiallyStandardized)
                        {
                            this.gcSecond = this.second.Count_CG;
                        }
                    }
                }

                return this.gcSecond;
            }
        }

        #endregion Properties

        /// <summary>
        /// This class is a sort class for SSRCouples it can be chosen how to sort
        /// </summary>
        public class SSRCoupleSort : IComparer<SSRCouple>
        {
            #region IComparer<SSRCouple> Members

            /// <summary>
            /// Over this function you can realize a sort process
            /// </summary>
            /// <param name="ssrX">The first SSR.</param>
            /// <param name="ssrY">The second SSR.</param>
            /// <returns>1: ssrX is bigger than ssrY, -1: ssrY is bigger than ssrX</returns>
            int IComparer<SSRCouple>.Compare(SSRCouple ssrX, SSRCouple ssrY)
            {
                // Couples are ordered by parent name, then by start; equal starts give 0.
                int parents = ssrX.ParentName.CompareTo(ssrY.ParentName);

                if (parents != 0)
                {
                    return parents;
                }
                else if (ssrX.Start < ssrY.Start)
                {
                    return -1;
                }
                else if (ssrX.Start > ssrY.Start)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }

            #endregion IComparer<SSRCouple> Members
        }
    }
    #endregion SSRCouple

    #region SSRCluster

    /// <summary>
    /// A cluster consists of one or more SSRCouples, written as .on parentNameString
    /// 
    /// cluster with SSRCouple: ("AAAAAAAAAAAAAA...").(10:-:0).N.(15:-:35).("TATATATATATAT...").(10:-:60)
    /// cluster with SSR and SSRCouple ("AAAAAAAAAAAAAA...").(10:-:0).N.(15:-:35).("TATATATATATAT...").(10:-:60).N.(15:-:100).("TATATATATATAT...").(10:-:150)
    /// </summary>
    public class SSRCluster : NucleotideSequence_Base
    {
        #region Fields

        /// <summary>
        /// The Microsatellites contained by this cluster
        /// 
        /// don't initialize the list. This avoids some excessive overhead for
        /// the most common use case that is doing analysis on couples only.
        /// If we decide to get out information from the SSRCouple elements
        /// here, then initialize the list where it is needed.
        /// </summary>
        private List<SSR> ssrs;

        /// <summary>
        /// The SSRCouples contained by this cluster
        /// </summary>
        private List<SSRCouple> clusterCouples = new List<SSRCouple>();
        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SSRCluster" /> class.
        /// </summary>
        /// <param name="initialCouple">The initial couple, which is extended in this cluster.</param>
        public SSRCluster(SSRCouple initialCouple)
            : base()
        {
            // The cluster always holds at least one couple, so the index-0 reads in Start, End and
            // SSRs do not fail.
            this.clusterCouples.Add(initialCouple);
            this.ParentName = initialCouple.ParentName;
            // A copy of the couple's sequence, since AddCouple appends to it in place.
            this.Sequence = SequenceFactory.GetSmallSequence(initialCouple.Sequence.ToString());
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Adds a couple to this cluster and extends the sequence by the spacer and the second SSR of the couple.
        /// </summary>
        /// <param name="add">The add.</param>
        public void AddCouple(SSRCouple add)
        {
            int spacerLength;
            string spacerString;
            int i;

            // The spacer runs from the current cluster end to the new couple's second repeat. The
            // couple is expected to share its first repeat with the cluster's last repeat, so only
            // its second repeat is appended.
            spacerLength = (int)add.Second.Start - (int)this.End - 1;

            spacerString = string.Empty;

            // A negative spacer length skips the loop and adds no spacer at all.
            for (i = 0; i < spacerLength; i++)
            {
                spacerString += "N";
            }

            // The sequence is appended in place, so couples must be added in ascending position
            // order to keep the text matching the positions.
            this.Sequence.Append(spacerString + add.Second.Sequence);

            // The couple is added after the sequence, so End above still meant the previous last
            // couple. The ssrs list is built again on its next read.
            this.clusterCouples.Add(add);
            this.ssrs = null;
        }
        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets the start position of this SSRCluster in the sequence.
        /// </summary>
        public override int? Start
        {
            // The start comes from the first couple and the end from the last, which assumes the
            // couples were added in position order.
            get { return this.clusterCouples[0].Start; }
        }

        /// <summary>
        /// Gets the end position of this SSRCluster in the sequence.
        /// </summary>
        public override int? End
        {
            get { return this.clusterCouples[this.clusterCouples.Count - 1].End; }
        }

        /// <summary>
        /// Gets the amount of SSRCouples in this cluster.
        /// </summary>
        public int Count_SSRCouples
        {
            get { return this.clusterCouples.Count; }
        }

        /// <summary>
        /// Gets the amount of SSRs in this cluster.
        /// </summary>
        public int Count_SSRsInCluster
        {
            get { return this.SSRs.Count; }
        }

        /// <summary>
        /// Gets the SSRs in this cluster.
        /// </summary>
        public List<SSR> SSRs
        {
            get
            {
                if (this.ssrs == null)
                {
                    // Each couple brings only its second repeat, plus the first repeat of the
                    // first couple. Example: 3 couples give 4 SSRs, so the capacity is count plus
                    // one.
                    this.ssrs = new List<SSR>(this.clusterCouples.Count + 1);

                    // add the SSRs
                    this.ssrs.Add(this.clusterCouples[0].First);

                    foreach (var couple in this.clusterCouples)
                    {
                        this.ssrs.Add(couple.Second);
                    }
                }

                return this.ssrs;
            }
        }

        /// <summary>
        /// Gets the couples in this cluster.
        /// </summary>
        public List<SSRCouple> SSRCouples
        {
            get
            {
                return this.clusterCouples;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is homo cluster.
        /// </summary>
        /// <value><c>true</c> if this instance is homo cluster; otherwise, <c>false</c>.</value>
        public bool Is_HomoCluster
        {
            get
            {
                foreach (SSRCouple couple in this.clusterCouples)
                {
                    if (couple.Is_SSRHomoCouple == false)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Determines whether the specified motif is contained by this cluster.
        /// </summary>
        /// <param name="motif">The motif.</param>
        /// <returns>
        ///   <c>true</c> if this instance contains motif; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsMotif(string motif)
        {
            foreach (SSR ssr in this.SSRs)
            {
                // The match is against the fully standardized motif only, so the argument must
                // already be in that form to be found.
                if (ssr.Motif_FullyStandardized == motif)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion Properties

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder("5'");

            // This sorts the cached SSR list in place, so the order of the SSRs property changes
            // after ToString is called.
            List<SSR> microsatSeqs = this.SSRs;

            // order an output
            microsatSeqs.Sort(new SSR.SSRSort(SSR.SSRSort.SSRSortMode.FastaSSRStart));

            foreach (SSR microsatSeq in microsatSeqs)
            {
                builder.Append("-" + microsatSeq.Motif_FullyStandardized);
            }

            builder.Append("-3'");

            return builder.ToString();
        }
    }
    #endregion SSRCluster

    #region SSRClusterUtility

    /// <summary>
    /// Forms SSR couples and gives their motif associations, each written "motifA-motifB"
    /// </summary>
    public static class SSRClusterUtility
    {
        /// <summary>
        /// Couples of neighbouring SSRs of one sequence (ordered by parent name and start) whose distance,
        /// second start minus first end, lies between 1 and maxDistance.
        /// </summary>
        /// <param name="ssrs">The SSRs, in any order.</param>
        /// <param name="maxDistance">The maximum distance between the two SSRs of a couple.</param>
        /// <returns>The couples in order of parent name and start.</returns>
        public static List<SSRCouple> GetSSRCouples(List<SSR> ssrs, int maxDistance)
        {
            List<SSR> sorted = new List<SSR>(ssrs);
            List<SSRCouple> couples = new List<SSRCouple>();
            int distance;

            sorted.Sort(new SSR.SSRSort(SSR.SSRSort.SSRSortMode.FastaSSRStart));

            for (int i = 1; i < sorted.Count; i++)
            {
                distance = (int)sorted[i].Start - (int)sorted[i - 1].End;

                if (sorted[i].ParentName == sorted[i - 1].ParentName && distance >= 1 && distance <= maxDistance)
                {
                    couples.Add(new SSRCouple(sorted[i - 1], sorted[i]));
                }
            }

            return couples;
        }

        /// <summary>
        /// Both motifs fully standardized, the alphabetically first one in front: AC-GT and TG-CA both give AC-AC.
        /// </summary>
        public static string StandardizeSSRCoupleFully(SSR first, SSR second)
        {
            return FirstOf(first.Motif_FullyStandardized + "-" + second.Motif_FullyStandardized, second.Motif_FullyStandardized + "-" + first.Motif_FullyStandardized);
        }

        /// <summary>
        /// Keeps whether the two motifs lie on the same strand: the couple read in either order and on either strand,
        /// motifs partially standardized, alphabetically first reading: AC-AG, AG-CA, CT-GT and GT-TC all give AC-AG.
        /// </summary>
        public static string StandardizeSSRCoupleConformation(SSR first, SSR second)
        {
            return FirstOf(StandardizeSSRCouplePartiallyBothStrands(first, second), StandardizeSSRCouplePartiallyBothStrands(second, first));
        }

        /// <summary>
        /// The couple read on either strand (on the other strand the second SSR comes first), motifs partially
        /// standardized, alphabetically first reading: CA-AG and CT-TG both give AC-AG.
        /// </summary>
        public static string StandardizeSSRCouplePartiallyBothStrands(SSR first, SSR second)
        {
            return FirstOf(StandardizeSSRCouplePartially(first, second), SSRUtility.PartiallyStandardizeMotif(second.Motif_RC_Found) + "-" + SSRUtility.PartiallyStandardizeMotif(first.Motif_RC_Found));
        }

        /// <summary>
        /// Both motifs partially standardized, in the order of the couple: CA-AG gives AC-AG.
        /// </summary>
        public static string StandardizeSSRCouplePartially(SSR first, SSR second)
        {
            return first.Motif_PartiallyStandardized + "-" + second.Motif_PartiallyStandardized;
        }

        private static string FirstOf(string motifAssociationX, string motifAssociationY)
        {
            return string.CompareOrdinal(motifAssociationX, motifAssociationY) <= 0 ? motifAssociationX : motifAssociationY;
        }
    }
    #endregion SSRClusterUtility
}
