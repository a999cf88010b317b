using System;
using System.Collections.Generic;
using System.Linq;
using Bio.Alignment.Blast.BlastUtility;

namespace Bio.Alignment.Pairwise.Misc
{
	/// <summary>
	/// Used to remove overlapping exons in alignments. 
	/// All alignments in toPolish must have the same parents and are from the same strand
	/// </summary>
	public class IntronBoundaryPolishing_Cutoff : IIntronBoundaryPolishing
	{

		public IntronBoundaryPolishing_Cutoff()
		{
		}

		public List<PairwiseNucleotideSequenceAlignment> GetPolishedAlignments(List<PairwiseNucleotideSequenceAlignment> toPolish)
		{
			// Only cuts on query coordinates. Pieces are taken in sorted order, and any query
			// already covered by an earlier piece is trimmed off.
			List < PairwiseNucleotideSequenceAlignment > result = new List<PairwiseNucleotideSequenceAlignment>(toPolish.Count);

			toPolish.Sort(new HSPSort_DatabasePosition_QueryPosition<PairwiseNucleotideSequenceAlignment>());

			if (toPolish.Count == 0)
				return result;
			result.Add(toPolish[0]);
			int cutoff = toPolish[0].EndQuery;

			for (int i = 1; i < toPolish.Count; i++)
			{
				if (cutoff >= toPolish[i].StartQuery)
				{
					PairwiseNucleotideSequenceAlignment newItem = toPolish[i].SubAlignment_RelativeToQuery(cutoff + 1);
					if (newItem.Alignment.Length > 0)
						result.Add(newItem);
				}
				else
					result.Add(toPolish[i]);

				// The cutoff follows the furthest end of the original pieces so far, not the
				// trimmed one.
				cutoff = Math.Max(cutoff, toPolish[i].EndQuery);
			}

			return result;
		}
	}
}
