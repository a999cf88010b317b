/*
 * Resolves overlaps between neighbouring alignment pieces that share one database parent and
 * strand. From each overlapping pair it trims the stretch that scores worse under the substitution
 * matrix. GetPolishedAlignments sorts the pieces and walks them as a stack, two at a time, handing
 * each adjacent pair to Polish. Polish cuts the overlap from both pieces, scores the two cut
 * stretches and rebuilds only the losing piece without its stretch. A trimmed piece goes back on
 * the stack to meet the next piece, so it can be trimmed again, and a remainder shorter than the
 * minimum partial length is dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Bio.Seq;
using static Bio.Alignment.Blast.BlastUtility;

namespace Bio.Alignment.Pairwise.Misc
{
    /// <summary>
    /// Used to remove overlapping exons in alignments. 
    /// All alignments in toPolish must have the same parents and are from the same strand
    /// </summary>
    public class IntronBoundaryPolishing_KeepBestOverlap : IIntronBoundaryPolishing
    {
        /// <summary>
        /// Adjacent pair: pw5p is popped first from the stack and pw3p after it. In Polish's
        /// result, a null member means that piece was trimmed below the minimum length and is
        /// dropped.
        /// </summary>
        protected struct ExonPair
        {
            public PairwiseNucleotideSequenceAlignment pw3p;
            public PairwiseNucleotideSequenceAlignment pw5p;
        }

        /// <summary>
        /// Shortest database length a trimmed piece may keep. The one-argument constructor leaves
        /// it at 0, so a trimmed piece is then kept however short it is.
        /// </summary>
        private int minimumLengthOfPartial;
        protected SubstitutionMatrix substitutionMatrix;

        private StreamWriter sw;

        public IntronBoundaryPolishing_KeepBestOverlap(SubstitutionMatrix substitutionMatrix)
        {
            this.substitutionMatrix = substitutionMatrix;
        }

        public IntronBoundaryPolishing_KeepBestOverlap(SubstitutionMatrix substitutionMatrix, int minimumLengthOfPartialAlignments)
        {
            this.substitutionMatrix = substitutionMatrix;
            this.minimumLengthOfPartial = minimumLengthOfPartialAlignments;
        }

        ~IntronBoundaryPolishing_KeepBestOverlap()
        {
        }


        public List<PairwiseNucleotideSequenceAlignment> GetPolishedAlignments(List<PairwiseNucleotideSequenceAlignment> toPolish)
        {
            // With zero or one piece there is nothing to overlap, and the same list object comes
            // back unsorted.
            if (toPolish.Count < 2)
                return toPolish;

            foreach (PairwiseNucleotideSequenceAlignment pw in toPolish)
            {
                // Each piece is checked against the first one. A single mismatch in parent or
                // strand aborts the call before the list is sorted.
                if (pw.DatabaseParent != toPolish[0].DatabaseParent || pw.PlusPlusStrand != toPolish[0].PlusPlusStrand)
                    throw new InvalidOperationException("All alignments have to have the same parents and must be from the same strand");
            }

            // Sorts the caller's list in place. The stack walk below only ever compares a piece
            // with its neighbour in this order.
            toPolish.Sort(new HSPSort_DatabasePosition_QueryPosition<PairwiseNucleotideSequenceAlignment>());

            List<PairwiseNucleotideSequenceAlignment> result = new List<PairwiseNucleotideSequenceAlignment>();

            // Pushed back to front so that the first sorted piece sits on top and pops first.
            Stack<PairwiseNucleotideSequenceAlignment> remaining = new Stack<PairwiseNucleotideSequenceAlignment>();
            for (int i = toPolish.Count - 1; i >= 0; i--)
                remaining.Push(toPolish[i]);

            // Each pass either moves one piece to the result or drops one, so the stack shrinks by
            // one per pass and the loop ends. Example: take sorted pieces A, B and C, where A and
            // B overlap and A's cut stretch scores higher. A goes to the result, and the trimmed B
            // is pushed back and then paired with C.
            while (remaining.Count > 1)//While stack is not empty
            {
                ExonPair pair;
                pair.pw5p = remaining.Pop();
                pair.pw3p = remaining.Pop();

                ExonPair polished = Polish(pair);

                // A null pw3p means the 3' piece was trimmed too short and dropped. The unchanged
                // 5' piece stays on top to meet the following piece.
                if (polished.pw3p == null) //5p aligment was modified
                    remaining.Push(polished.pw5p);
                else if(polished.pw5p == null) //3p aligment was modified
                {
                    // The 5' piece was trimmed too short and dropped, so the untouched 3' piece
                    // waits for its next neighbour.
                    remaining.Push(polished.pw3p);
                }
                else
                    {
                        // Both pieces survive, one of them possibly trimmed. pw5p has no further
                        // neighbour to meet and is final, while pw3p may still overlap the next
                        // piece.
                        remaining.Push(polished.pw3p);
                        result.Add(polished.pw5p);
                    }
            }

            // The last remaining piece has no successor to overlap, so it is kept as it is.
            if (remaining.Count == 1)
                result.Add(remaining.Pop());

            return result;

        }


        private ExonPair Polish(ExonPair toPolishPair)
        {
            PairwiseNucleotideSequenceAlignment pw5p = toPolishPair.pw5p; //And pw5p.dStart < pw3p.dStart
            PairwiseNucleotideSequenceAlignment pw3p = toPolishPair.pw3p;

            //No Overlaps
            if (pw5p.EndQuery < pw3p.StartQuery && pw5p.EndDatabase < pw3p.StartDatabase)
                return toPolishPair;

            // Counts the overlap in query bases. Example: pw5p ending at query 120 and pw3p
            // starting at 115 give 6.
            int overlap = pw5p.EndQuery - pw3p.StartQuery + 1; //As 1 based coordinates. database and query overlap the same

            // Pieces that overlap on the database but not on the query have nothing to trim.
            if (overlap < 1)
            {
                return toPolishPair;
            }

            ISequence q3p = pw3p.Alignment.QuerySequence;
            ISequence d3p = pw3p.Alignment.DatabaseSequence;

            ISequence q5p = pw5p.Alignment.QuerySequence;
            ISequence d5p = pw5p.Alignment.DatabaseSequence;


            // Copies of the originals from which the losing side's stretch is later removed. The
            // two empty builders collect the cut stretches themselves for scoring.
            PairwiseAlignmentBuilder paBuilder_5p = new PairwiseAlignmentBuilder(pw5p.Alignment);
            PairwiseAlignmentBuilder paBuilder_3p = new PairwiseAlignmentBuilder(pw3p.Alignment);

            PairwiseAlignmentBuilder newPaBuilder_5p = new PairwiseAlignmentBuilder();
            PairwiseAlignmentBuilder newPaBuilder_3p = new PairwiseAlignmentBuilder();

            /////////////////////////////
            //Going backwards through 5' region to see where on the alignment the last "exon" has gone For deletion removal  
            //////////////////////////////

            int queryBases5p = 0;
            int db5p = 0;
            int remove5pExon = 0;

            int queryBases3p = 0;
            int db3p = 0;
            int remove3pExon = 0;

            int i;
            // Walks pw5p from its 3' end, prepending each column to newPaBuilder_5p so the stretch
            // keeps its order, and counts query and database bases. It stops once at least overlap
            // query bases are collected and the column to the left is a gap-free match, or the
            // start is reached. The cut can therefore exceed the overlap so that the kept part
            // ends on a match. Example: with overlap 2 and last columns A/A, G/C, T/T, it stops
            // after T/T and G/C.
            for (i = pw5p.Alignment.Length - 1; i >= 0; i--)
            {
                if (q5p[i] != '-')
                    queryBases5p++;
                if (d5p[i] != '-')
                    db5p++;

                newPaBuilder_5p.Append_5_prime(d5p[i], q5p[i]);
                remove5pExon++;

                if (queryBases5p >= overlap) //we have gone back past the "overlap"
                    if (i <= 0 || q5p[i - 1] == d5p[i - 1]
                         && q5p[i - 1] != '-' && d5p[i - 1] != '-')

                        break;
            }
            // Removes from the pw5p copy exactly the columns just collected.
            paBuilder_5p.Remove_3_prime(remove5pExon);

            // Mirror walk over pw3p from its 5' end, stopping before a gap-free match column on
            // the right.
            for (i = 0; i < pw3p.Alignment.Length; i++)
            {
                if (q3p[i] != '-')
                    queryBases3p++;
                if (d3p[i] != '-')
                    db3p++;

                newPaBuilder_3p.Append_3_prime(d3p[i], q3p[i]);
                remove3pExon++;

                if (queryBases3p >= overlap) //we have gone back past the "overlap"
                    if (i >= pw3p.Alignment.Length - 1 || q3p[i + 1] == d3p[i + 1]
                         && q3p[i + 1] != '-' && d3p[i + 1] != '-')
                    {
                        break;
                    }
            }
            paBuilder_3p.Remove_5_prime(remove3pExon);

            PairwiseAlignment overlap5p = newPaBuilder_5p.GetAlignment();
            PairwiseAlignment overlap3p = newPaBuilder_3p.GetAlignment();

            // Scores the two cut stretches on their own. The side whose stretch scores lower loses
            // that stretch.
            float newScore5p = substitutionMatrix.GetScoreForAlignment(overlap5p);
            float newScore3p = substitutionMatrix.GetScoreForAlignment(overlap3p);

            ExonPair result;
            result.pw5p = null;
            result.pw3p = null;


            // A tie keeps pw5p whole and trims pw3p.
            if (newScore5p >= newScore3p)
            {
                result.pw5p = pw5p;
                PairwiseAlignment p3p = paBuilder_3p.GetAlignment();
                // The trimmed piece starts after the removed bases: db3p and queryBases3p shift
                // the start coordinates, while the end coordinates stay.
                PairwiseNucleotideSequenceAlignment tempNew3p = new PairwiseNucleotideSequenceAlignment(p3p, pw3p.DatabaseParent, pw3p.QueryParent, pw3p.StartDatabase + db3p, pw3p.StartQuery + queryBases3p, pw3p.EndDatabase, pw3p.EndQuery);
                tempNew3p.PlusPlusStrand = pw3p.PlusPlusStrand;
                // The score drops by the cut stretch's own score.
                tempNew3p.Score = (pw3p.Score - newScore3p);
                tempNew3p.SubstitutionMatrix = pw3p.SubstitutionMatrix;
                tempNew3p.AlgorithmUsedForAlignment = pw3p.AlgorithmUsedForAlignment;
                tempNew3p.LengthDatabaseParent = pw3p.LengthDatabaseParent;
                tempNew3p.LengthQueryParent = pw3p.LengthQueryParent;

                //Ignore really short alignments between reversed strands that overlap (The above algorithm does not allow this)
                 if (p3p.DatabaseSequence.Length >= this.minimumLengthOfPartial)
                     result.pw3p = tempNew3p;
                else
                    result.pw3p = null;
            }
            else
            {
                //Change To New 5p
                result.pw3p = pw3p;
                PairwiseAlignment p5p = paBuilder_5p.GetAlignment();
                // Mirror of the case above: the trimmed 5' piece keeps its starts and pulls its
                // ends back by the removed base counts.
                PairwiseNucleotideSequenceAlignment tempNew5p = new PairwiseNucleotideSequenceAlignment(p5p, pw5p.DatabaseParent, pw5p.QueryParent, pw5p.StartDatabase, pw5p.StartQuery, pw5p.EndDatabase - db5p, pw5p.EndQuery - queryBases5p);
                tempNew5p.PlusPlusStrand = pw5p.PlusPlusStrand;
                tempNew5p.Score = (pw5p.Score - newScore5p);
                tempNew5p.SubstitutionMatrix = pw5p.SubstitutionMatrix;
                tempNew5p.AlgorithmUsedForAlignment = pw5p.AlgorithmUsedForAlignment;
                tempNew5p.LengthDatabaseParent = pw5p.LengthDatabaseParent;
                tempNew5p.LengthQueryParent = pw5p.LengthQueryParent;

                // A remainder shorter than the minimum is dropped by leaving this slot null.
                if (p5p.DatabaseSequence.Length >= this.minimumLengthOfPartial)
                    result.pw5p = tempNew5p;
                else
                    result.pw5p = null;
            }

            return result;
        }
    }
}
