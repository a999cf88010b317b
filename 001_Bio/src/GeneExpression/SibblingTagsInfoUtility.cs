using System;
using System.Collections.Generic;
using System.IO;
using Bio.Alignment.Pairwise;

namespace Bio.GeneExpression
{
	  /// <summary>
	  /// This class is a collection of static methods for manipulating SibblingTagsInfo
	  /// </summary>
	public class SibblingTagsInfoUtility
	{
		/// <summary>
		/// This method checks that no two tags of the set share the same query parent
		/// </summary>
		/// <param name="tags">This is the set of tags you want to check</param>
		/// <returns>true if the tags are unique</returns>
		public static bool AreUniqueTranscripts(List<IPairwiseNucleotideSequenceAlignmentContainer> tags)
		{
			// Only the keys matter; a duplicate QueryParent stops the scan at the first repeat. An
			// empty list counts as unique.
			Dictionary<string,bool> distinctTags = new Dictionary<string,bool>();
			for (int i=0;i<tags.Count;i++)
			{
				if (!distinctTags.ContainsKey(tags[i].QueryParent))
				{
					distinctTags.Add(tags[i].QueryParent,true);
				}
				else 
					return false;
			}
			return true;
		}

		/// <summary>
		/// This method uses the information from the database genes to group the transcript
		/// sequences in sibbling transcript sets to find all transcripts that belong to one database gene.
		/// Each set is also given the total count of transcripts of the data set
		/// </summary>
		/// <param name="tags">the tags you want to analyse for the expression profile</param>
		/// <returns>the global expression profile of the transcript data set</returns>
		public static List<SibblingTagsInfo> GetExpressionProfile(List<IPairwiseNucleotideSequenceAlignmentContainer> tags)
		{
			// Each query may occur once, so every tag counts once towards the per-gene totals.
			if (!AreUniqueTranscripts(tags)) throw new InvalidDataException("the tags must be unique");
			// Tags are grouped by DatabaseParent; group order follows dictionary enumeration and
			// is not sorted.
			Dictionary<string, List<IPairwiseNucleotideSequenceAlignmentContainer>> transcriptsDict = new Dictionary<string, List<IPairwiseNucleotideSequenceAlignmentContainer>>();
			for (int i=0;i<tags.Count;i++)
			{
				if (transcriptsDict.ContainsKey(tags[i].DatabaseParent))
				{
					transcriptsDict[tags[i].DatabaseParent].Add(tags[i]);
				}
				else 
				{
					List<IPairwiseNucleotideSequenceAlignmentContainer> tmpList = new List<IPairwiseNucleotideSequenceAlignmentContainer>();
					tmpList.Add(tags[i]);
					transcriptsDict.Add(tags[i].DatabaseParent,tmpList);
				}
			}
			List<SibblingTagsInfo> res = new List<SibblingTagsInfo>();
			foreach(List<IPairwiseNucleotideSequenceAlignmentContainer> l in transcriptsDict.Values)
			{
				// Each group gets the full input count as its denominator, so per-mille fractions
				// across groups sum to 1000.
				res.Add(new SibblingTagsInfo(l,tags.Count));
			}
			return res;
		}

		/// <summary>
		/// This class is used to sort a list of SibblingTagsInfo by the count of tags
		/// </summary>
		public class SortTranscriptInfo_Count : IComparer<SibblingTagsInfo>
		{
			#region IComparer<SibblingTagsInfo> Members
			/// <summary>
			/// Compares 2 Transcript classes by their count of tags
			/// </summary>
			/// <param name="transcript1">first transcript class</param>
			/// <param name="transcript2">second transcript class</param>
			/// <returns>
			/// 1 if the first is numerically smaller than the second,
			/// -1 if it is greater, 0 otherwise
			/// </returns>
			int IComparer<SibblingTagsInfo>.Compare(SibblingTagsInfo transcript1,SibblingTagsInfo transcript2)
			{
				// Reversed order so sorting puts the largest groups first.
				if ( transcript1.Transcripts.Count_Tags < transcript2.Transcripts.Count_Tags )
					return 1;
				else if(transcript1.Transcripts.Count_Tags > transcript2.Transcripts.Count_Tags )
					return -1;
				else return 0;
			}
			#endregion
		}

	}
}
