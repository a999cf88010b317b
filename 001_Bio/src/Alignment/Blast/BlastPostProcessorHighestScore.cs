using System;
using System.Collections.Generic;
using Bio.Alignment;
using Bio.Alignment.Pairwise;

namespace Bio.Alignment.Blast
{
    ///<summary>
    ///processing all BlastHits by their highest alignment score.
    ///early upfront on only a discrete number of alignments will be returned
    ///the number of alignments given to the class can be limited by Seed-Post-Processing which should be recommended
    ///</summary>
    public class BlastPostProcessorHighestScore : IBlastPostProcessor
    {
        private int numberOfBest;
        private float highscoreAmbiguityThreshold = 10;

        public BlastPostProcessorHighestScore(int numberOfBest)
        {
            this.numberOfBest = numberOfBest;
        }

        public BlastPostProcessorHighestScore(int numberOfBest, float highscoreAmbiguityThreshold)
        {
            this.numberOfBest = numberOfBest;
            this.highscoreAmbiguityThreshold = highscoreAmbiguityThreshold;
        }

        public List<IPairwiseAlignmentContainer> GetAlignments(List<PairwiseNucleotideSequenceAlignment> alignments)
        {
            if (alignments == null)
                return null;
            // Sorts the caller's list in place, so the caller sees it reordered by descending
            // score.
            alignments.Sort(new BlastUtility.HSPSort_ScoreDescending<PairwiseNucleotideSequenceAlignment>());
            List<IPairwiseAlignmentContainer> results = new List<IPairwiseAlignmentContainer>();
            // An empty list leaves this at zero and the loop never runs.
            float greatestScore = 0;
            if (alignments.Count > 0)
                greatestScore = alignments[0].Score.Value;
            for (int i = 0; i < alignments.Count; i++)
            {
                // The first numberOfBest alignments are always kept; after that only hits within
                // the threshold of the top score survive. With top 50 and threshold 10, a 41 is
                // kept and a 39 stops the loop.
                if (i >= numberOfBest && greatestScore - highscoreAmbiguityThreshold > alignments[i].Score.GetValueOrDefault() && alignments[i].Score.HasValue)
                    break;
                results.Add(alignments[i]);
            }
            return results;
        }
    }
}
