/*
 * Ordering rules for BLAST seeds and high-scoring pair containers, each packaged as an
 * IComparer<T> that callers can hand to a sort such as List<T>.Sort. The seed comparers order by
 * database ID and then by one or two position fields. The pair comparers order either by score,
 * descending, or by database parent, strand and start coordinates. Every comparer holds no state,
 * so one instance can be reused across sorts. Each Compare is an explicit interface
 * implementation, so it is reachable only through an IComparer<T> reference and not as a public
 * method on the class.
 */
using System.Collections.Generic;
using Bio.Alignment.Pairwise;
using Bio.Seq;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// Provides sorting classes of BlastSeeds and pairwise container, for easier
    /// access
    /// </summary>
    internal class BlastUtility
    {
        /// <summary>
        /// Callers that want the highest-scoring seeds first pass this to a sort. Equal scores
        /// return 0, so an unstable sort such as List&lt;T&gt;.Sort may reorder those seeds.
        /// </summary>
        public class SortBlastSeed_Score : System.Collections.Generic.IComparer<BlastSeed>
        {
            /// <summary>
            /// sorts the blastseeds by their score in descending order.
            /// </summary>
            /// <param name="seed1">The first blast seed</param>
            /// <param name="seed2">The second blast seed</param>
            /// <returns><c>1</c> if the first blast seed has a lower score than the
            /// second blast seed, <c>-1</c> if the first blast seed has a greater score than the
            /// second blast seed, <c>0</c> if the blast seeds have the same score.</returns>
            int System.Collections.Generic.IComparer<BlastSeed>.Compare(BlastSeed seed1, BlastSeed seed2)
            {
                // The signs are inverted relative to an ascending comparer. With scores 5 and 9,
                // Compare(5, 9) returns 1, so the seed scoring 9 sorts ahead of the one scoring 5.
                if (seed1.Score < seed2.Score)
                {
                    return 1;
                }
                else if (seed1.Score > seed2.Score)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }

            /// <summary>
            /// Declared inside SortBlastSeed_Score, so outside code names it as
            /// BlastUtility.SortBlastSeed_Score.HSPSort_ScoreDescending&lt;T&gt;. Its body matches
            /// the top-level HSPSort_ScoreDescending&lt;T&gt;.
            /// </summary>
            public class HSPSort_ScoreDescending<TPairwise> : System.Collections.Generic.IComparer<TPairwise>
                where TPairwise : IPairwiseAlignmentContainer
            {
                int System.Collections.Generic.IComparer<TPairwise>.Compare(TPairwise c1, TPairwise c2)
                {
                    // When either score is null, both tests fail and 0 is returned, so a container
                    // without a score counts as equal to every other one. With scores 3 and 7 the
                    // result is 1, which places 7 first.
                    if (c1.Score < c2.Score && c1.Score != null && c2.Score != null)
                    {
                        return 1;
                    }
                    else
                    {
                        if (c1.Score > c2.Score && c1.Score != null && c2.Score != null)
                        {
                            return -1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
            }

            /// <summary>
            /// Groups pairs by database parent name, puts plus-plus strand hits before the other
            /// strand within each parent, and orders by database start within a strand. Query
            /// position is never consulted, so equal database starts compare as 0.
            /// </summary>
            public class HSPSort_DatabaseID_PlusPlus_DatabasePosition<TPairwise> : System.Collections.Generic.IComparer<TPairwise>
                where TPairwise : IPairwiseAlignmentContainer
            {
                int System.Collections.Generic.IComparer<TPairwise>.Compare(TPairwise c1, TPairwise c2)
                {
                    // string.Compare with two strings is culture-sensitive and treats null as less
                    // than any string, so pairs with a null parent sort first. A nonzero sign from
                    // it is returned unchanged by the last branch.
                    int parentComparison = string.Compare(c1.DatabaseParent, c2.DatabaseParent);
                    if (parentComparison == 0)
                    {
                        if (c1.PlusPlusStrand == c2.PlusPlusStrand)
                        {
                            if (c1.StartDatabase < c2.StartDatabase)
                            {
                                return -1;
                            }
                            else
                            {
                                if (c1.StartDatabase > c2.StartDatabase)
                                {
                                    return 1;
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                        }
                        else
                        {
                            // Reached only when the strands differ, so c1 being plus-plus alone
                            // decides the order. With the same parent and strands true versus
                            // false the result is -1, whatever the start positions are.
                            if (c1.PlusPlusStrand) //c2.PlusPlusStrand == false
                            {
                                return -1;
                            }
                            else // c2.PlusPlusStrand == true
                            {
                                return 1;
                            }
                        }
                    }
                    else
                    {
                        return parentComparison;
                    }
                }
            }
        }

        /// <summary>
        /// Orders seeds by the integer DatabaseID and then by Offset, both ascending. Seeds that
        /// match on both keys compare equal.
        /// </summary>
        public class SortBlastSeed_DatabaseID_Offset : System.Collections.Generic.IComparer<BlastSeed>
        {
            /// <summary>
            /// sorts the blastseeds by their database ID and their offset
            /// </summary>
            /// <param name="seed1">First blast seed to compare</param>
            /// <param name="seed2">Second blast seed to compare.</param>
            /// <returns>database id and offset respectively</returns>
            int System.Collections.Generic.IComparer<BlastSeed>.Compare(BlastSeed seed1, BlastSeed seed2)
            {
                // Each early return settles the order on the first key that differs. A seed with
                // DatabaseID 2 therefore precedes one with DatabaseID 3 even if its Offset is
                // larger.
                if (seed1.DatabaseID < seed2.DatabaseID)
                {
                    return -1;
                }
                if (seed1.DatabaseID > seed2.DatabaseID)
                {
                    return 1;
                }
                if (seed1.Offset < seed2.Offset)
                {
                    return -1;
                }
                if (seed1.Offset > seed2.Offset)
                {
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Same shape as the offset comparer, but it uses DatabaseStartPosition as the second key.
        /// </summary>
        public class SortBlastSeed_DatabaseID_DatabasePosition : System.Collections.Generic.IComparer<BlastSeed>
        {
            /// <summary>
            /// sorts the blastseeds by their database ID and their database position
            /// </summary>
            /// <param name="seed1">First blast seed to compare</param>
            /// <param name="seed2">Second blast seed to compare.</param>
            /// <returns>database id and database position respectively</returns>
            int System.Collections.Generic.IComparer<BlastSeed>.Compare(BlastSeed seed1, BlastSeed seed2)
            {
                if (seed1.DatabaseID < seed2.DatabaseID)
                {
                    return -1;
                }
                if (seed1.DatabaseID > seed2.DatabaseID)
                {
                    return 1;
                }
                // Reached only when the database IDs are equal. For example, IDs 4 and 4 with
                // starts 120 and 80 return 1, so the seed starting at 80 comes first.
                if (seed1.DatabaseStartPosition < seed2.DatabaseStartPosition)
                {
                    return -1;
                }
                if (seed1.DatabaseStartPosition > seed2.DatabaseStartPosition)
                {
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Adds QueryStartPosition as a third ascending key, so seeds with the same database ID and
        /// start are ordered by where they hit in the query.
        /// </summary>
        public class SortBlastSeed_DatabaseID_DatabasePosition_QueryPosition : System.Collections.Generic.IComparer<BlastSeed>
        {
            /// <summary>
            /// sorts the blastseeds by database id, database position and query position.
            /// </summary>
            /// <param name="seed1">First blast seed to compare</param>
            /// <param name="seed2">Second blast seed to compare.</param>
            /// <returns>sorted by database id, database position and query position.</returns>
            int System.Collections.Generic.IComparer<BlastSeed>.Compare(BlastSeed seed1, BlastSeed seed2)
            {
                if (seed1.DatabaseID < seed2.DatabaseID)
                {
                    return -1;
                }
                if (seed1.DatabaseID > seed2.DatabaseID)
                {
                    return 1;
                }
                if (seed1.DatabaseStartPosition < seed2.DatabaseStartPosition)
                {
                    return -1;
                }
                if (seed1.DatabaseStartPosition > seed2.DatabaseStartPosition)
                {
                    return 1;
                }
                // Only a tie on all three keys reaches the final return of 0.
                if (seed1.QueryStartPosition < seed2.QueryStartPosition)
                {
                    return -1;
                }
                if (seed1.QueryStartPosition > seed2.QueryStartPosition)
                {
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Top-level form of the descending score rule, for callers that refer to
        /// BlastUtility.HSPSort_ScoreDescending&lt;T&gt; directly.
        /// </summary>
        public class HSPSort_ScoreDescending<TPairwise> : System.Collections.Generic.IComparer<TPairwise>
            where TPairwise : IPairwiseAlignmentContainer
        {
            int System.Collections.Generic.IComparer<TPairwise>.Compare(TPairwise c1, TPairwise c2)
            {
                // Null handling matches the nested version: a null score on either side yields 0.
                if (c1.Score < c2.Score && c1.Score != null && c2.Score != null)
                {
                    return 1;
                }
                else
                {
                    if (c1.Score > c2.Score && c1.Score != null && c2.Score != null)
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
        }

        /// <summary>
        /// Extends the ordering by parent, strand and database start with StartQuery as a final
        /// tie-break. Two pairs that start at the same database position on the same parent and
        /// strand still get a defined order.
        /// </summary>
        public class HSPSort_DatabaseID_PlusPlus_DatabasePosition_QueryPosition<TPairwise> : System.Collections.Generic.IComparer<TPairwise>
            where TPairwise : IPairwiseAlignmentContainer
        {
            int System.Collections.Generic.IComparer<TPairwise>.Compare(TPairwise c1, TPairwise c2)
            {
                int parentComparison = string.Compare(c1.DatabaseParent, c2.DatabaseParent);
                if (parentComparison == 0)
                {
                    if (c1.PlusPlusStrand == c2.PlusPlusStrand)
                    {
                        if (c1.StartDatabase < c2.StartDatabase)
                        {
                            return -1;
                        }
                        else
                            if (c1.StartDatabase > c2.StartDatabase)
                            {
                                return 1;
                            }
                            else
                            {
                                // Reached only when parent, strand and StartDatabase all match.
                                // For example, StartQuery 15 against 40 returns -1.
                                if (c1.StartQuery < c2.StartQuery)
                                {
                                    return -1;
                                }
                                else
                                    if (c1.StartQuery > c2.StartQuery)
                                    {
                                        return 1;
                                    }
                                    else
                                    {
                                        return 0;
                                    }
                            }
                    }
                    else
                    {
                        // As in the shorter comparer, plus-plus strand pairs come before the other
                        // strand whenever the parent names compare equal. This happens before any
                        // position is looked at.
                        if (c1.PlusPlusStrand) //c2.PlusPlusStrand == false
                        {
                            return -1;
                        }
                        else // c2.PlusPlusStrand == true
                        {
                            return 1;
                        }
                    }
                }
                else
                {
                    return parentComparison;
                }
            }
        }

        /// <summary>
        /// Ignores parent name and strand, so pairs from different parents or strands interleave
        /// purely by their coordinates.
        /// </summary>
        public class HSPSort_DatabasePosition_QueryPosition<TPairwise> : System.Collections.Generic.IComparer<TPairwise>
            where TPairwise : IPairwiseAlignmentContainer
        {
            int System.Collections.Generic.IComparer<TPairwise>.Compare(TPairwise hsp1, TPairwise hsp2)
            {
                // StartDatabase ascending decides first, and StartQuery breaks ties. For example,
                // (100, 5) sorts before (100, 9), which sorts before (101, 0).
                if (hsp1.StartDatabase < hsp2.StartDatabase)
                {
                    return -1;
                }
                else
                {
                    if (hsp1.StartDatabase > hsp2.StartDatabase)
                    {
                        return 1;
                    }
                    else
                    {
                        // Only identical database and query starts fall through to 0.
                        if (hsp1.StartQuery < hsp2.StartQuery)
                        {
                            return -1;
                        }
                        else
                        {
                            if (hsp1.StartQuery > hsp2.StartQuery)
                            {
                                return 1;
                            }
                            else
                            {
                                return 0;
                            }
                        }
                    }
                }
            }
        }
    }
}
