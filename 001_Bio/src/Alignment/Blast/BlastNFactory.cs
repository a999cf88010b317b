using System.Collections.Generic;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// Factory class for creating blastN objects for certain purposes. 
    /// </summary>
    public class BlastNFactory
    {
        /// <summary>
        /// Gets a BlastN object suitable for 454 sequences; Returns no-overlaps; Doesn't do ungapped extensions; Returns only pure Exon hits (no permitted intervening Introns).  
        /// </summary>
        /// <param name="databaseSequences"></param>
        /// <returns></returns>
        public static BlastN GetExpressionProfiling454SequenceBlastN(List<Seq.NucleotideSequence> databaseSequences)
        {
            // Word size 11 with a low-complexity factor of 100, and no reverse-complement setting
            // here, so the BlastN default of searching both strands applies.
            BlastN BN = new BlastN(databaseSequences, SubstitutionMatrixFactory.GetNucleotideSequenceSubstitutionMatrix(3, 5, 11, 1.5f));
            // The 454 variant of the anchored aligner, with a homopolymer transgression penalty of
            // 40.
            BN.AnchoredDynamicProgrammingAlgorithm = new Anchored454SmithWatermanGotoh(40);
            // With ungapped extension off, every seed goes straight to the gapped extension, so
            // MinimumScoreDuringGapedExtension has no effect.
            BN.UngappedExtension = false;
            BN.IgnoreSeedsOverlapingWithLastAlignment = true;
            BN.Significator = new BlastSignificator_All();  
            // Setting HashConstructor also sets BlastN's word size from it, so query words match
            // the table's word length.
            BN.HashConstructor = new BlastHashProcessor_NonOverlapping(11, 100);                         //Wordsize 11. 
            // Keeps only the best diagonal per region, so no intron-spanning hits are formed here.
            BN.SeedProcessor = new BlastSeedProcessor_BestDiagonal(3, 1, 5);
            // Keeps only the single highest-scoring alignment.
            BN.PostProcessor = new BlastPostProcessorHighestScore(1);
            
            return BN; 
        }

        /// <summary>
        /// Gets a BlastN object suitable for 454 sequences; Returns no-overlaps; Doesn't do ungapped extensions; Returns both Intron and Exon hits.  
        /// </summary>
        /// <param name="databaseSequences"></param>
        /// <returns></returns>
        public static BlastN GetExpressionProfiling454SequenceBlastN_Intron_KeepBestOverlap(List<Seq.NucleotideSequence> databaseSequences)
        {
            // Kept in a local because the post processor needs the same matrix to rescore the
            // joined alignments.
            SubstitutionMatrix substitutionMatrix = SubstitutionMatrixFactory.GetNucleotideSequenceSubstitutionMatrix(3, 5, 11, 1.5f);
            
            BlastN BN = new BlastN(databaseSequences, substitutionMatrix);
            BN.AnchoredDynamicProgrammingAlgorithm = new Anchored454SmithWatermanGotoh(40);
            BN.UngappedExtension = false;                                                                                               //Don't want extensions without gaps; Alignment is usually wrong. 
            BN.IgnoreSeedsOverlapingWithLastAlignment = true;                                                                           //Not really needed
            BN.Significator = new BlastSignificator_All();                                                                              //Every hit is worthy
            BN.HashConstructor = new BlastHashProcessor_NonOverlapping(11, 100);                                                        //Wordsize 11. 
            // HashConstructor must be assigned before this line, because this seed processor
            // receives it; if the order were swapped it would get null.
            BN.SeedProcessor = new BlastSeedProcessor_BestCumulativeDiagonal(2, 1, BN.HashConstructor, null, 5, 1);                      //Allows overlap assuming leftmostdb is best; Max 1 Intron per Exon
            // Joins partial alignments on one reference into a single hit across an intron.
            BN.PostProcessor = new BlastPostProcessor_PartialAlignmentAggregator(1, substitutionMatrix);                                //Get alignments with introns

            return BN;
        }

        /// <summary>
        /// Parameterised 454 preset with intron aggregation; unlike the fixed preset it sets the
        /// strand search and the progress interval explicitly.
        /// </summary>
        public static BlastN GetExpressionProfiling454SequenceBlastN_Intron_KeepBestOverlap(List<Seq.NucleotideSequence> databaseSequences, 
            int wordsize, int minimumDiagonalLength, int lowComplexityThreshold, 
            float hitScore, float mismatchPenalty, float gapExistPenalty, float gapExtendPenalty, float homopolymereTransgressionPenalty, 
            bool useMaximumDistance, int maximumDistanceBetweenExons, float unambiguityScoreThreshold)
        {
            SubstitutionMatrix substitutionMatrix = SubstitutionMatrixFactory.GetNucleotideSequenceSubstitutionMatrix(hitScore, mismatchPenalty, gapExistPenalty, gapExtendPenalty);

            BlastN BN = new BlastN(databaseSequences, substitutionMatrix);
            BN.AnchoredDynamicProgrammingAlgorithm = new Anchored454SmithWatermanGotoh(homopolymereTransgressionPenalty);
            BN.UngappedExtension = false;                                                                                               //Don't want extensions without gaps; Alignment is usually wrong. 
            BN.IgnoreSeedsOverlapingWithLastAlignment = true;                                                                           //Not really needed
            BN.Significator = new BlastSignificator_All();                                                                              //Every hit is worthy
            // Must come before the SeedProcessor assignment below, which reads BN.HashConstructor.
            BN.HashConstructor = new BlastHashProcessor_NonOverlapping(wordsize, lowComplexityThreshold);
            BN.SearchReverseComplement = true;
            BN.ProgressToReport = 100; 
            // The seed processor and the post processor must get the same exon distance limit, or
            // null for both, so that seeding and joining agree.
            if (useMaximumDistance)
            {
                // maximumDistanceBetweenExons limits how far apart on the reference two joined
                // diagonals may lie.
                BN.SeedProcessor = new BlastSeedProcessor_BestCumulativeDiagonal(minimumDiagonalLength, 1, BN.HashConstructor, maximumDistanceBetweenExons, 5, 1);                      //Allows overlap assuming leftmostdb is best; Max 1 Intron per Exon
                BN.PostProcessor = new BlastPostProcessor_PartialAlignmentAggregator(1, substitutionMatrix, maximumDistanceBetweenExons, unambiguityScoreThreshold);
            }
            else 
            {
                // Passing null here means no limit on the distance between exons.
                BN.SeedProcessor = new BlastSeedProcessor_BestCumulativeDiagonal(minimumDiagonalLength, 1, BN.HashConstructor, null, 5, 1);                      //Allows overlap assuming leftmostdb is best; Max 1 Intron per Exon
                BN.PostProcessor = new BlastPostProcessor_PartialAlignmentAggregator(1, substitutionMatrix, null, unambiguityScoreThreshold);
            }
            return BN;
        }


        /// <summary>
        /// Parameterised 454 preset without introns; only the best diagonal per seed region is
        /// extended.
        /// </summary>
        public static BlastN GetExpressionProfiling454SequenceBlastN(List<Seq.NucleotideSequence> databaseSequences, 
            int wordsize, int minimumDiagonalLength, int lowComplexityThreshold, 
            float hitScore, float mismatchPenalty, float gapExistPenalty, float gapExtendPenalty, float homopolymereTransgressionPenalty, 
            float unambiguityScoreThreshold)
        {
            SubstitutionMatrix substitutionMatrix = SubstitutionMatrixFactory.GetNucleotideSequenceSubstitutionMatrix(hitScore, mismatchPenalty, gapExistPenalty, gapExtendPenalty);
            BlastN BN = new BlastN(databaseSequences, substitutionMatrix);
            BN.AnchoredDynamicProgrammingAlgorithm = new Anchored454SmithWatermanGotoh(homopolymereTransgressionPenalty);
            BN.UngappedExtension = false;                                                                                               //Don't want extensions without gaps; Alignment is usually wrong. 
            BN.IgnoreSeedsOverlapingWithLastAlignment = true;                                                                           //Not really needed
            BN.Significator = new BlastSignificator_All();                                                                              //Every hit is worthy
            BN.HashConstructor = new BlastHashProcessor_NonOverlapping(wordsize, lowComplexityThreshold);
            // Uses 10 in the place where the fixed 454 preset uses 5.
            BN.SeedProcessor = new BlastSeedProcessor_BestDiagonal(minimumDiagonalLength, 1, 10);
            // The unambiguity threshold decides when close second-best hits still count as ties
            // and are kept.
            BN.PostProcessor = new BlastPostProcessorHighestScore(1, unambiguityScoreThreshold);                        //Keeps alignments even if there are ties. 
            BN.SearchReverseComplement = true;
            BN.ProgressToReport = 100;
            return BN;
        }




        /// <summary>
        /// Gets a BlastN object suitable for comapring Illumina or IonProton sequences; Returns no-overlaps; Doesn't do ungapped extensions; Returns both Intron and Exon hits.  
        /// </summary>
        /// <param name="databaseSequences"></param>
        /// <returns></returns>
        public static BlastN GetExpressionProfilingSequenceBlastN_Intron_KeepBestOverlap(List<Seq.NucleotideSequence> databaseSequences, 
            int wordsize, int minimumDiagonalLength, int lowComplexityThreshold,
            float hitScore, float mismatchPenalty, float gapExistPenalty, float gapExtendPenalty,
             bool useMaximumDistance, int maximumDistanceBetweenExons, float unambiguityScoreThreshold)
        {
            SubstitutionMatrix substitutionMatrix = SubstitutionMatrixFactory.GetNucleotideSequenceSubstitutionMatrix(hitScore, mismatchPenalty, gapExistPenalty, gapExtendPenalty);

            BlastN BN = new BlastN(databaseSequences, substitutionMatrix);
            // The plain anchored aligner, without the 454 homopolymer penalty, for platforms that
            // lack that error profile.
            BN.AnchoredDynamicProgrammingAlgorithm = new AnchoredSmithWatermanGotoh();
            BN.UngappedExtension = false;                                                                                               //Don't want extensions without gaps; Alignment is usually wrong. 
            BN.IgnoreSeedsOverlapingWithLastAlignment = true;                                                                           //Not really needed
            BN.Significator = new BlastSignificator_All();                                                                              //Every hit is worthy
            // Assigned before the seed processors below, which take BN.HashConstructor as an
            // argument.
            BN.HashConstructor = new BlastHashProcessor_NonOverlapping(wordsize, lowComplexityThreshold);
            BN.SearchReverseComplement = true;
            BN.ProgressToReport = 100; 
            // Exon distance limits must match between seeding and aggregation; see the 454
            // variant.
            if (useMaximumDistance)
            {
                BN.SeedProcessor = new BlastSeedProcessor_BestCumulativeDiagonal(minimumDiagonalLength, 1, BN.HashConstructor, maximumDistanceBetweenExons, 5, 1);                      //Allows overlap assuming leftmostdb is best; Max 1 Intron per Exon
                BN.PostProcessor = new BlastPostProcessor_PartialAlignmentAggregator(1, substitutionMatrix, maximumDistanceBetweenExons, unambiguityScoreThreshold);
            }
            else 
            {
                BN.SeedProcessor = new BlastSeedProcessor_BestCumulativeDiagonal(minimumDiagonalLength, 1, BN.HashConstructor, null, 5, 1);                      //Allows overlap assuming leftmostdb is best; Max 1 Intron per Exon
                BN.PostProcessor = new BlastPostProcessor_PartialAlignmentAggregator(1, substitutionMatrix, null, unambiguityScoreThreshold);
            }
            return BN;
        }


        /// <summary>
        /// Non-454 preset without introns; returns only the top-scoring hits, ties included.
        /// </summary>
        public static BlastN GetExpressionProfilingSequenceBlastN(List<Seq.NucleotideSequence> databaseSequences,
            int wordsize, int minimumDiagonalLength, int lowComplexityThreshold, 
            float hitScore, float mismatchPenalty, float gapExistPenalty, float gapExtendPenalty, float unambiguityScoreThreshold)
        {
            SubstitutionMatrix substitutionMatrix = SubstitutionMatrixFactory.GetNucleotideSequenceSubstitutionMatrix(hitScore, mismatchPenalty, gapExistPenalty, gapExtendPenalty);
            BlastN BN = new BlastN(databaseSequences, substitutionMatrix);
            BN.AnchoredDynamicProgrammingAlgorithm = new AnchoredSmithWatermanGotoh();                                                  
            BN.UngappedExtension = false;                                                                                               //Don't want extensions without gaps; Alignment is usually wrong. 
            BN.IgnoreSeedsOverlapingWithLastAlignment = true;                                                                           //Not really needed
            BN.Significator = new BlastSignificator_All();                                                                              //Every hit is worthy
            BN.HashConstructor = new BlastHashProcessor_NonOverlapping(wordsize, lowComplexityThreshold);
            BN.SeedProcessor = new BlastSeedProcessor_BestDiagonal(minimumDiagonalLength, 1, 10);
            BN.PostProcessor = new BlastPostProcessorHighestScore(1, unambiguityScoreThreshold);                        //Keeps alignments even if there are ties. 
            BN.SearchReverseComplement = true;
            BN.ProgressToReport = 100;
            return BN;
        }
    }
}
