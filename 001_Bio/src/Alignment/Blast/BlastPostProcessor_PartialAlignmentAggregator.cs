/*
 * Joins BLAST hits that follow one another on the same database sequence and strand into composite
 * alignments, then keeps the best-scoring results. This lets a query that is split by gaps in the
 * database be reported as one hit. A sorted copy of the hits is consumed greedily: each pass
 * starts a chain at the first remaining hit and extends it with every later hit that fits after
 * the chain's current end. Chains of two or more hits go through the intron polisher and become
 * one composite. The pooled results are then sorted by score and cut by a count plus a score
 * margin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bio.Alignment;
using Bio.Alignment.Pairwise;
using Bio.Alignment.Pairwise.Misc;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// class for post processing of blast hits
    /// the aggregator tries to fit partial BlatHits together to a hole one
    /// so it can for example enable blast to find spliced alignments.
    /// </summary>
    public class BlastPostProcessor_PartialAlignmentAggregator : IBlastPostProcessor
    {
        private IIntronBoundaryPolishing intronPolisher;
        private int? maxDistance = null;
        /// <summary>
        /// A following hit may start up to this many positions before the current hit's query end.
        /// At least one of its two gaps must also be no larger than this.
        /// </summary>
        private int maximumOverlap = 30;
        private int best = 1;
        /// <summary>
        /// Results beyond the first best are still kept while their score stays within this margin
        /// of the top score.
        /// </summary>
        private float ambigiousScoreDifference = 10;

        public BlastPostProcessor_PartialAlignmentAggregator(int numberOfBestAlignmentsToReturn, SubstitutionMatrix substitutionMatrix)
        {
            intronPolisher = new IntronBoundaryPolishing_KeepBestOverlap(substitutionMatrix);
            this.best = numberOfBestAlignmentsToReturn;
        }

        public BlastPostProcessor_PartialAlignmentAggregator(int numberOfBestAlignmentsToReturn, SubstitutionMatrix substitutionMatrix, int? maximumDistanceBetweenPartialAlignments)
        {
            intronPolisher = new IntronBoundaryPolishing_KeepBestOverlap(substitutionMatrix);
            this.best = numberOfBestAlignmentsToReturn;
            this.maxDistance = maximumDistanceBetweenPartialAlignments;
        }

        public BlastPostProcessor_PartialAlignmentAggregator(int numberOfBestAlignmentsToReturn, SubstitutionMatrix substitutionMatrix, int? maximumDistanceBetweenPartialAlignments, float highscoreAmgiguityDifference)
        {
            intronPolisher = new IntronBoundaryPolishing_KeepBestOverlap(substitutionMatrix);
            this.best = numberOfBestAlignmentsToReturn;
            this.maxDistance = maximumDistanceBetweenPartialAlignments;
            this.ambigiousScoreDifference = highscoreAmgiguityDifference;
        }


        public List<IPairwiseAlignmentContainer> GetAlignments(List<PairwiseNucleotideSequenceAlignment> alignments)
        {
            if (alignments == null)
                return null;
            List<IPairwiseAlignmentContainer> results = new List<IPairwiseAlignmentContainer>();
            // With fewer than two hits nothing can be joined, so the input comes back unsorted and
            // without the score cut.
            if (alignments.Count < 2)
                return alignments.ConvertAll(pwal => (IPairwiseAlignmentContainer) pwal);

            // The copy is sorted and emptied in place, so the caller's list keeps its order and
            // contents.
            List<PairwiseNucleotideSequenceAlignment> clonedList = new List<PairwiseNucleotideSequenceAlignment>(alignments.Count);
            foreach (PairwiseNucleotideSequenceAlignment rem in alignments)
                clonedList.Add(rem);
            clonedList.Sort(new BlastUtility.HSPSort_DatabaseID_PlusPlus_DatabasePosition_QueryPosition<PairwiseNucleotideSequenceAlignment>());

            List<PairwiseNucleotideSequenceAlignment> temporaryList = new List<PairwiseNucleotideSequenceAlignment>();

            while (clonedList.Count > 0)
            {
                temporaryList.Add(clonedList[0]);
                PairwiseNucleotideSequenceAlignment step = clonedList[0];

                for (int i = 1; i < clonedList.Count; i++)
                {
                    // A candidate must be on the same database sequence and strand and start later
                    // in both sequences. It must also begin in the database after step ends, and
                    // it may reach back into step's query end by less than maximumOverlap.
                    if (step.DatabaseParent == clonedList[i].DatabaseParent &&
                        step.PlusPlusStrand == clonedList[i].PlusPlusStrand &&
                        step.StartDatabase < clonedList[i].StartDatabase &&
                        step.StartQuery < clonedList[i].StartQuery &&
                        step.EndQuery - maximumOverlap < clonedList[i].StartQuery &&
                        step.EndDatabase < clonedList[i].StartDatabase)
                    {
                        // Example: step ends at query 200 and database 1000. A hit starting at
                        // query 190 and database 1500 joins through the query test 200 + 30 >=
                        // 190. With maxDistance 400, the test 1400 > 1500 fails and the hit stays
                        // in the pool.
                        if ((maxDistance == null || step.EndQuery + maxDistance.Value > clonedList[i].StartQuery) &&
                           (maxDistance == null || step.EndDatabase + maxDistance.Value > clonedList[i].StartDatabase) &&
                            (step.EndDatabase + maximumOverlap >= clonedList[i].StartDatabase ||
                            step.EndQuery + maximumOverlap >= clonedList[i].StartQuery))
                        {
                            temporaryList.Add(clonedList[i]);
                            step = clonedList[i];
                        }
                    }
                }
                if (temporaryList.Count == 1)
                    results.Add(temporaryList[0]);
                else
                    results.Add(new CompositePairwiseNucleotideSequenceAlignment(intronPolisher.GetPolishedAlignments(temporaryList)));
                // Members are removed by reference, since PairwiseNucleotideSequenceAlignment
                // equality is not redefined here. Every pass removes at least its first hit, so
                // the loop ends.
                foreach (PairwiseNucleotideSequenceAlignment rem in temporaryList)
                    clonedList.Remove(rem);

                temporaryList = new List<PairwiseNucleotideSequenceAlignment>();
            }

            results.Sort(new BlastUtility.HSPSort_ScoreDescending<IPairwiseAlignmentContainer>());

            float greatestScore = 0;
            if (results.Count > 0)
                greatestScore = results[0].Score.Value;

            List<IPairwiseAlignmentContainer> bestResult = new List<IPairwiseAlignmentContainer>(best);
            for (int i = 0; i < results.Count; i++)
            {
                // The first best results are always kept. After that, the loop stops at the first
                // scored result below the top score minus the margin; a result with no score does
                // not stop it. Example: best 1, margin 10, scores 50, 45, 38 keeps 50 and 45.
                if (i >= best && greatestScore - ambigiousScoreDifference > results[i].Score.GetValueOrDefault() && results[i].Score.HasValue)
                    break;
                bestResult.Add(results[i]);
            }
            return bestResult;
        }
    }
}
