using System;
using System.Collections.Generic;
using Bio.Alignment.Pairwise;

namespace Bio.GeneExpression
{
	  /// <summary>
	  /// This class is a collection of static methods for manipulating SibblingTags
	  /// </summary>
	public class SibblingTagsUtility
	{
		/// <summary>
		/// This method checks that no two tags of the set share the same query parent
		/// </summary>
		/// <param name="tags">This is the set of tags you want to check</param>
		/// <returns>true if the tags are unique</returns>
		public static bool AreUniqueTranscripts(List<IPairwiseNucleotideSequenceAlignmentContainer> tags)
		{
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
		public static List<SibblingTags> GetExpressionProfile(List<IPairwiseNucleotideSequenceAlignmentContainer> tags)
		{
			// first we have to check how often each transcript has considered as a tag
			// therefore we generate a mapping of the query to its count
			Dictionary<string,int> queryCounters = new Dictionary<string,int>();
			// Unlike the Info variant, duplicate queries are allowed here and counted instead of
			// rejected.
			for (int i=0;i<tags.Count;i++)
			{
				if (!queryCounters.ContainsKey(tags[i].QueryParent))
				{
					queryCounters.Add(tags[i].QueryParent,1);
				}
				else queryCounters[tags[i].QueryParent]++;
			}

			// to find the sibbling sets we use the database information as a criterion
			// for that we sort the tags to their database gene
			Dictionary<string, List<IPairwiseNucleotideSequenceAlignmentContainer>> transcriptsDict = new Dictionary<string, List<IPairwiseNucleotideSequenceAlignmentContainer>>();

			// then we iterate over all tags (again)
			for (int i=0;i<tags.Count;i++)
			{
				// tell every tag how often its query occurs in the data set
				tags[i].Count_TotalQueryHits = queryCounters[tags[i].QueryParent];

				// distribute them into groups of tags with the same database id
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

			// transform all grouped tags into sibblingTags
			List<SibblingTags> res = new List<SibblingTags>();
			foreach(List<IPairwiseNucleotideSequenceAlignmentContainer> l in transcriptsDict.Values)
			{
				// The denominator is every tag, duplicates included, e.g. 3 tags of one gene out
				// of 2000 give 1.5 per mille.
				res.Add(new SibblingTags(l,tags.Count));
			}
			return res;
		}

		/// <summary>
		/// This class is used to sort a list of SibblingTags by the count of tags
		/// </summary>
		public class SortTags_Count : IComparer<SibblingTags>
		{
			#region IComparer<SibblingTags> Members
			/// <summary>
			/// Compares 2 Transcript classes by their count of tags
			/// </summary>
			/// <param name="tag1">first transcript class</param>
			/// <param name="tag2">second transcript class</param>
			/// <returns>
			/// 1 if the first is numerically smaller than the second,
			/// -1 if it is greater, 0 otherwise
			/// </returns>
			int IComparer<SibblingTags>.Compare(SibblingTags tag1,SibblingTags tag2)
			{
				// Reversed order so sorting puts the largest sets first.
				if ( tag1.Count_Tags < tag2.Count_Tags )
					return 1;
				else if(tag1.Count_Tags > tag2.Count_Tags )
					return -1;
				else return 0;
			}
			#endregion
		}

	}
}
