/*
 * Provides three seed filters that run before alignment, each taking database/query word matches
 * and returning a subset. The pair filter keeps a seed when a later seed on the same database
 * sequence lies at a similar distance in the query. The diagonal filter groups seeds whose
 * database-minus-query offset stays within a small window, scores each group by its size, and
 * keeps one seed per group. The cumulative filter runs the diagonal filter, turns each diagonal
 * into a span, chains spans that follow each other in both sequences, and keeps the seeds of the
 * best chains. All three sort the caller's list in place, and the diagonal filters also write
 * Offset and Score onto the caller's seeds.
 */
using System;
using System.Collections.Generic;
using Bio;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// BlastSeed filter which tries to eliminate faulty hits by checking for pairs of seeds before doing the alignments.
    /// for this two seeds need to look alike a pair of seeds of low complexity sequences.
    /// this class is still experimental and should be used anly in addition to the standard blast or with  special care
    /// </summary>
    public class BlastSeedProcessor_Pairs : IBlastSeedProcessor
    {
        private int wordsize;
        /// <summary>
        /// Indexed by database distance from 0 to maximumDistanceBetweenTwoWords. Both arrays are
        /// built on first use, so the distance limit must not change after that.
        /// </summary>
        private int[] lowerWordDistanceBoundary;
        private int[] upperWordDistanceBoundary;
        private int maximumDistanceBetweenTwoWords = 100;
        public BlastSeedProcessor_Pairs(int wordSize)
        {
            this.wordsize = wordSize;
        }

        public List<BlastSeed> GetSeeds(List<BlastSeed> seeds)
        {
            //lower and upper boundaries for pairs
            if (lowerWordDistanceBoundary == null || upperWordDistanceBoundary == null)
                SetWordDistanceBoundaries();
            List<BlastSeed> newSeedList = new List<BlastSeed>();
            // Sorting by database sequence and position lets the inner loop stop at the first seed
            // of another sequence or one that lies too far away. It also keeps every distance
            // non-negative.
            seeds.Sort(new BlastUtility.SortBlastSeed_DatabaseID_DatabasePosition_QueryPosition());

            for (int i = 0; i < seeds.Count - 1; i++)
            {
                // The inner loop only looks at later seeds of the same database sequence starting
                // less than maximumDistanceBetweenTwoWords further on in the database, and skips
                // those closer than wordsize, which keeps the bound index within 0 to 100.
                for (int j = 1; i + j < seeds.Count && seeds[i + j].DatabaseID == seeds[i].DatabaseID && seeds[i + j].DatabaseStartPosition - seeds[i].DatabaseStartPosition < this.maximumDistanceBetweenTwoWords; j++)
                {
                    int distanceInDatabase = seeds[i + j].DatabaseStartPosition - seeds[i].DatabaseStartPosition;
                    if (distanceInDatabase < wordsize)
                        continue;
                    int distanceInQuery = seeds[i + j].QueryStartPosition - seeds[i].QueryStartPosition;
                    // Example: two seeds 10 apart in the database form a pair if they are 6 to 13
                    // apart in the query.
                    if (distanceInQuery >= lowerWordDistanceBoundary[distanceInDatabase] &&
                        distanceInQuery <= upperWordDistanceBoundary[distanceInDatabase])
                    {
                        // Only the earlier seed of a pair is added, and the break adds it once.
                        // The later seed is kept only if it in turn has a partner after it.
                        newSeedList.Add(seeds[i]);
                        break;
                    }
                }
            }
            return newSeedList;
        }

        private void SetWordDistanceBoundaries()
        {
            lowerWordDistanceBoundary = new int[this.maximumDistanceBetweenTwoWords + 1];
            upperWordDistanceBoundary = new int[this.maximumDistanceBetweenTwoWords + 1];
            lowerWordDistanceBoundary[0] = 0;
            upperWordDistanceBoundary[0] = 0;

            for (int i = 1; i <= maximumDistanceBetweenTwoWords; i++)
            {
                // The window is distance plus or minus its square root, truncated toward zero. For
                // 9 it is 6 to 12, for 10 it is 6 to 13, and for 100 it is 90 to 110.
                lowerWordDistanceBoundary[i] = (int)(i - Math.Sqrt(i));
                upperWordDistanceBoundary[i] = (int)(i + Math.Sqrt(i));
            }
        }
    }

    /// <summary>
    /// BlastSeed filter which returns the best contiguous diagonal
    /// </summary>
    public class BlastSeedProcessor_BestDiagonal : IBlastSeedProcessor
    {
        private int numberOfSeedsToReturn;
        private bool returnAllSeeds;
        /// <summary>
        /// A seed belongs to the current diagonal if its offset is at most this much greater than
        /// the offset of the run's first seed.
        /// </summary>
        private int maxOffset = 5;
        private int minimumDiagonal = 2;
        /// <summary>
        /// After the requested count, further seeds are still returned while their score is within
        /// this margin of the top score.
        /// </summary>
        private float highscoreAmbigityThreshold = 1;

        public BlastSeedProcessor_BestDiagonal(int minimumDiagonalLength, int numberOfSeedsToReturn)
        {
            this.numberOfSeedsToReturn = numberOfSeedsToReturn;
            this.minimumDiagonal = minimumDiagonalLength;
        }

        public BlastSeedProcessor_BestDiagonal(int minimumDiagonalLength, bool returnAllSeeds, int maxOffset)
        {
            this.returnAllSeeds = returnAllSeeds;
            this.minimumDiagonal = minimumDiagonalLength;
            this.maxOffset = maxOffset;
        }

        public BlastSeedProcessor_BestDiagonal(int minimumDiagonalLength, int numberOfSeedsToReturn, int maxOffset)
        {
            this.numberOfSeedsToReturn = numberOfSeedsToReturn;
            this.minimumDiagonal = minimumDiagonalLength;
            this.maxOffset = maxOffset;
        }


        public BlastSeedProcessor_BestDiagonal(int minimumDiagonalLength, int numberOfSeedsToReturn, int maxOffset, float highscoreAmbiguityThreshold)
        {
            this.numberOfSeedsToReturn = numberOfSeedsToReturn;
            this.minimumDiagonal = minimumDiagonalLength;
            this.maxOffset = maxOffset;
            this.highscoreAmbigityThreshold = highscoreAmbiguityThreshold;
        }

        public List<BlastSeed> GetSeeds(List<BlastSeed> seeds)
        {
            //find diagonals
            //check for diagonal with same databaseID
            //check for same location in databaseSequence
            //check for line diagonal feature
            List<BlastSeed> diagonalSeeds = new List<BlastSeed>();
            // Offset is the database start minus the query start; seeds on one ungapped diagonal
            // share it.
            foreach (BlastSeed rem in seeds)
                rem.Offset = rem.DatabaseStartPosition - rem.QueryStartPosition;
            
            seeds.Sort(new BlastUtility.SortBlastSeed_DatabaseID_Offset());
            for (int i = 0; i < seeds.Count; i++)
            {
                BlastSeed bestOfDiagonal = seeds[i];
                int diagonalLength = 1;
                // Example with maxOffset 5: offsets 10, 12, 14, 16 on one database sequence give a
                // run from 10 of length 3, since 16 > 15. The next pass then starts at 16.
                while (i + diagonalLength < seeds.Count && seeds[i].DatabaseID == seeds[i + diagonalLength].DatabaseID && seeds[i].Offset <= seeds[i + diagonalLength].Offset && seeds[i].Offset + this.maxOffset >= seeds[i + diagonalLength].Offset)
                {

                    // The representative is the run's seed with the smallest database start, so
                    // each diagonal is anchored at its left end.
                    if (seeds[i + diagonalLength].DatabaseStartPosition < bestOfDiagonal.DatabaseStartPosition)
                        bestOfDiagonal = seeds[i + diagonalLength];
                    diagonalLength++;
                }
                if (diagonalLength >= minimumDiagonal)
                {
                    // Score becomes the number of seeds in the run. BestCumulativeDiagonal relies
                    // on this count to compute end positions.
                    bestOfDiagonal.Score = diagonalLength;
                    diagonalSeeds.Add(bestOfDiagonal);
                }
                // Jumps past the run; together with the loop's i++ the next pass starts on the
                // first seed outside it.
                i = i + diagonalLength - 1;
            }
            // greatestScore below is read from the first entry after this sort.
            diagonalSeeds.Sort(new BlastUtility.SortBlastSeed_Score());
            // With returnAllSeeds set, both the count limit and the margin cut are skipped.
            if (returnAllSeeds)
                return diagonalSeeds;
            // The constructor that takes returnAllSeeds leaves this count at 0, so passing false
            // there makes every call return an empty list.
            if (numberOfSeedsToReturn == 0)
                return new List<BlastSeed>();
            List<BlastSeed> newSeeds = new List<BlastSeed>();
            float greatestScore = 0;
            if (diagonalSeeds.Count > 0)
                greatestScore = diagonalSeeds[0].Score;
            for (int i = 0; i < diagonalSeeds.Count; i++)
            {
                // Example: count 2, margin 1, scores 8, 7, 7, 6. The first two are kept, the third
                // because 7 is not below 8 - 1, and the loop stops at 6.
                if (i >= numberOfSeedsToReturn && greatestScore - highscoreAmbigityThreshold > diagonalSeeds[i].Score)
                    break;
                newSeeds.Add(diagonalSeeds[i]);
            }
            return newSeeds;
        }
    }

    /// <summary>
    /// filters seeds to return the best cumulative diagonal
    /// </summary>
    public class BlastSeedProcessor_BestCumulativeDiagonal : IBlastSeedProcessor
    {
        private int numberOfSeedsToReturn;
        private int minimumCumulativeDiagonalLength;
        private IBlastHashtableConstructor hashConstructor;
        private int maxOffset = 5;
        private BlastSeedProcessor_BestDiagonal bestDiagonalProcessor;
        private float highscoreAmbigityThreshold = 1;
        private int minimumDiagonalLength = 2;
        /// <summary>
        /// When set, a diagonal joins a chain only if it starts less than this far past the chain
        /// end in the database; the query gap is not limited.
        /// </summary>
        private int? maximumDistanceBetweenPartialSeeds = null;

        public BlastSeedProcessor_BestCumulativeDiagonal(int minimumCumulativeDiagonalLength, int numberOfSeedsToReturn, IBlastHashtableConstructor hashConstructor, int? maximumDistanceBetweenPartialDiagonals)
        {
            this.maximumDistanceBetweenPartialSeeds = maximumDistanceBetweenPartialDiagonals;
            this.numberOfSeedsToReturn = numberOfSeedsToReturn;
            this.minimumCumulativeDiagonalLength = minimumCumulativeDiagonalLength;
            this.hashConstructor = hashConstructor;
        }

        public BlastSeedProcessor_BestCumulativeDiagonal(int minimumCumulativeDiagonalLength, int numberOfSeedsToReturn, IBlastHashtableConstructor hashConstructor, int? maximumDistanceBetweenPartialDiagonals, int maxOffset)
        {
            this.maximumDistanceBetweenPartialSeeds = maximumDistanceBetweenPartialDiagonals;
            this.numberOfSeedsToReturn = numberOfSeedsToReturn;
            this.minimumCumulativeDiagonalLength = minimumCumulativeDiagonalLength;
            this.hashConstructor = hashConstructor;
            this.maxOffset = maxOffset;
        }

        public BlastSeedProcessor_BestCumulativeDiagonal(int minimumCumulativeDiagonalLength, int numberOfSeedsToReturn, IBlastHashtableConstructor hashConstructor, int? maximumDistanceBetweenPartialDiagonals, int maxOffset, int highScoreAmbiguityThreshold)
        {
            this.maximumDistanceBetweenPartialSeeds = maximumDistanceBetweenPartialDiagonals;
            this.numberOfSeedsToReturn = numberOfSeedsToReturn;
            this.minimumCumulativeDiagonalLength = minimumCumulativeDiagonalLength;
            this.hashConstructor = hashConstructor;
            this.maxOffset = maxOffset;
            this.highscoreAmbigityThreshold = highScoreAmbiguityThreshold;
        }

        /// <summary>
        /// One chain of diagonal seeds. It keeps the list it is given rather than a copy, which is
        /// why GetSeeds starts a new list for each chain.
        /// </summary>
        private class CumulativeSeed
        {
            private List<BlastSeed> seeds;

            public CumulativeSeed()
            {
                this.seeds = new List<BlastSeed>();
            }

            public CumulativeSeed(List<BlastSeed> seeds)
            {
                this.seeds = seeds;
            }

            public void AddSeed(BlastSeed seed)
            {
                this.seeds.Add(seed);
            }

            /// <summary>
            /// Sum of the member seeds' scores, that is, the total count of word hits along the
            /// chain. It is recomputed on every read.
            /// </summary>
            public float Score
            {
                get
                {
                    float alternativScore = 0;
                    foreach (BlastSeed b in seeds)
                        alternativScore += b.Score;

                    return alternativScore;
                }
            }

            public List<BlastSeed> Seeds
            {
                get { return seeds; }
            }

            public BlastSeed this[int index]
            {
                get { return seeds[index]; }
            }

            public int CountSeeds
            {
                get { return seeds.Count; }
            }

            public BlastSeed Last
            {
                get { return seeds[seeds.Count - 1]; }
            }

        }
        private class CumulativeSeedSort : IComparer<CumulativeSeed>
        {
            public CumulativeSeedSort() { }



            /// <summary>
            /// Higher scores sort first, so index 0 holds the best chain.
            /// </summary>
            public int Compare(CumulativeSeed seed1, CumulativeSeed seed2)
            {
                if (seed1.Score < seed2.Score)
                    return 1;
                else if (seed1.Score > seed2.Score)
                    return -1;
                else
                    return 0;
            }
        }

        public List<BlastSeed> GetSeeds(List<BlastSeed> seeds)
        {
            // Created on first call. It returns every diagonal of at least two seeds and leaves
            // the count and margin cut to this method.
            if (bestDiagonalProcessor == null)
                bestDiagonalProcessor = new BlastSeedProcessor_BestDiagonal(minimumDiagonalLength, true, this.maxOffset);
            List<CumulativeSeed> limitedReturnSeedByCumulativeLength = new List<CumulativeSeed>();

            List<BlastSeed> diagonalSeeds = bestDiagonalProcessor.GetSeeds(seeds);
            foreach (BlastSeed rem in diagonalSeeds)
            {
                // Score holds the diagonal's seed count n, so the span ends at start + (n - 1) *
                // Stepsize + Wordsize - 1. For example, start 100, n 3, step 4 and word 11 give
                // end 118.
                rem.DatabaseEndPosition = rem.DatabaseStartPosition + ((int)rem.Score - 1) * hashConstructor.Stepsize + hashConstructor.Wordsize - 1;
                rem.QueryEndPosition = rem.QueryStartPosition + ((int)rem.Score - 1) * hashConstructor.Stepsize + hashConstructor.Wordsize - 1;
            }

            diagonalSeeds.Sort(new BlastUtility.SortBlastSeed_DatabaseID_DatabasePosition_QueryPosition());
            // With no diagonals this returns before the check on numberOfSeedsToReturn, so an
            // unset count throws only when there is something to rank.
            if (diagonalSeeds.Count == 0)
                return diagonalSeeds;

            List<BlastSeed> chainedSeeds = new List<BlastSeed>();
            while (diagonalSeeds.Count > 0)
            {
                chainedSeeds.Add(diagonalSeeds[0]);
                BlastSeed step = diagonalSeeds[0];
                // Greedy chaining: a diagonal joins when it is on the same database sequence and
                // starts after the current end in both database and query. It then becomes the new
                // chain end, and skipped diagonals stay for later chains.
                for (int i = 1; i < diagonalSeeds.Count; i++)
                {
                    if (step.DatabaseID == diagonalSeeds[i].DatabaseID &&
                        step.DatabaseEndPosition < diagonalSeeds[i].DatabaseStartPosition &&
                        step.QueryEndPosition < diagonalSeeds[i].QueryStartPosition
                        )
                    {
                        if (maximumDistanceBetweenPartialSeeds == null
                            ||
                            step.DatabaseEndPosition + maximumDistanceBetweenPartialSeeds > diagonalSeeds[i].DatabaseStartPosition
                            )
                        {
                            step = diagonalSeeds[i];
                            chainedSeeds.Add(step);
                        }

                    }
                }
                limitedReturnSeedByCumulativeLength.Add(new CumulativeSeed(chainedSeeds));
                // Seeds are removed by reference, since BlastSeed does not redefine equality. Each
                // pass removes at least its first seed, so every diagonal lands in exactly one
                // chain and the loop ends.
                foreach (BlastSeed rem in chainedSeeds)
                    diagonalSeeds.Remove(rem);
                // A fresh list is needed because the CumulativeSeed just added still holds the old
                // one.
                chainedSeeds = new List<BlastSeed>();
            }

            List<CumulativeSeed> cumulativeSeedsOfMinimumLength = new List<CumulativeSeed>();
            foreach (CumulativeSeed rem in limitedReturnSeedByCumulativeLength)
            {
                // The threshold is compared with the summed seed counts, not with a length in
                // sequence positions.
                if (rem.Score >= minimumCumulativeDiagonalLength)
                    cumulativeSeedsOfMinimumLength.Add(rem);
            }

            cumulativeSeedsOfMinimumLength.Sort(new CumulativeSeedSort());

            if (numberOfSeedsToReturn == 0)
                throw new InvalidOperationException("the number of the best seeds which should be returned has to be set to a value");
            List<BlastSeed> bestSeeds = new List<BlastSeed>();
            float greatestScore = 0;
            if (cumulativeSeedsOfMinimumLength.Count > 0)
                greatestScore = cumulativeSeedsOfMinimumLength[0].Score;
            for (int i = 0; i < cumulativeSeedsOfMinimumLength.Count; i++)
            {
                // The first numberOfSeedsToReturn chains are always kept. Later chains are kept
                // until one falls more than the margin below the top score.
                if (i >= numberOfSeedsToReturn && greatestScore - highscoreAmbigityThreshold > cumulativeSeedsOfMinimumLength[i].Score)
                    break;
                // Whole chains are returned flattened, so the result holds every seed of each kept
                // chain rather than one seed per chain.
                bestSeeds.AddRange(cumulativeSeedsOfMinimumLength[i].Seeds);
            }
            return bestSeeds;
        }
    }
}
