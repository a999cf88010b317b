using System.Collections.Generic;
using System.IO;
using Bio.Alignment.Pairwise;

namespace Bio.GeneExpression
{
	/// <summary>
	/// This class collects the information of tags that correspond to the same database gene
	/// </summary>
	public class SibblingTags
	{
		#region privates
		private List<IPairwiseNucleotideSequenceAlignmentContainer> all;
		private ISibblingTagFormater formater;
		private string geneID;
		private int totalTranscripts;
		#endregion

		#region constructors
		/// <summary>
		/// Initializes a set of pairwise alignments of transcript tags on a single database entry and gives 
		/// additional information for statistical purposes (e.g. tag representation in the transcriptome)
		/// All the tags must bel from the same database gene.
		/// </summary>
		/// <param name="tags">the set of pairwise alignments wiht the same database gene parent</param>
		/// <param name="totalExpressedTags">the total number of tags used for the tag set generation</param>
		public SibblingTags ( List<IPairwiseNucleotideSequenceAlignmentContainer> tags, int totalExpressedTags)
		{
			// Stays 0 with the other constructor, and then the per-mille fraction divides by zero.
			this.totalTranscripts = totalExpressedTags;
			// An empty list leaves geneID null and passes the check with nothing to compare.
			if (tags.Count >0) 
				geneID = tags[0].DatabaseParent;
			
			for (int i=0;i<tags.Count;i++)
			{
				// All tags must share the first tag's DatabaseParent; one mismatch rejects the
				// whole list.
				if (tags[i].DatabaseParent != geneID) throw new InvalidDataException("All tags for a given gene must share the same parent gene");
			}
			// The list is kept, not copied, so later changes by the caller show up here.
			this.all = tags;
		}

		/// <summary>
		/// Initializes a set of pairwise alignments of transcript tags on a single database entry.
		/// All the tags must be from the same database gene.
		/// </summary>
		/// <param name="tags">the set of pairwise alignments with the same database gene parent</param>
		public SibblingTags(List<IPairwiseNucleotideSequenceAlignmentContainer> tags)
		{
			// Gene ID is null for an empty set, as GetSubset can produce.
			if (tags.Count >0) 
				geneID = tags[0].DatabaseParent;
			else 
				geneID=null;
			
			for (int i=0;i<tags.Count;i++)
			{
				if (tags[i].DatabaseParent != geneID) throw new InvalidDataException("All tags for a given gene must share the same parent gene");
			}
			this.all = tags;
		}

		#endregion



		#region accessors
		/// <summary>
		/// returns the id of the database gene the combined set of tags refers to 
		/// </summary>
		public string DatabaseParent 
		{
			get
			{
				return this.geneID;
			}
		}

		/// <summary>
		/// returns the count of tags that have been assigned to the same gene
		/// </summary>
		public int Count_Tags
		{
			get
			{
				return this.all.Count;
			}
		}

		/// <summary>
		/// Gives the tags represented by this object
		/// </summary>
		/// <returns>the same list you put in on the instance creation</returns>
		public List<IPairwiseNucleotideSequenceAlignmentContainer> GetTags()
		{
			return this.all;
		}
		/// <summary>
		/// returns the count of tags that have been assigned to the same gene as a per mille fraction of all tags
		/// </summary>
		/// <remarks>
		/// Tag representation: the number of tags mapped to the database entry is divided 
		/// by the total number of tags in the data set and expressed per mille 
		/// to allow for better readability. Each filtering step 
		/// has an effect on the tag (fractions) as well.
		/// </remarks>
		public float FractionOfTranscriptome_Promile
		{
			get
			{
				// Tags times 1000 over the total, e.g. 5 of 2000 gives 2.5; with a total of 0 the
				// float division yields infinity or NaN.
				return ((float)(this.all.Count*1000))/((float)this.totalTranscripts);
			}
		}

		/// <summary>
		/// Gets a subset of the sibling transcripts using the alignment analyzing methods of the alignmentQuality
		/// </summary>
		/// <param name="minimumLength">the minimum length of the alignment</param>
		/// <param name="minimumSimilarity">the minimum desired percentage of similarity between the query and the database just considering the alignment block (no gaps)</param>
		/// <param name="minimumCoverage">the minimum coverage of the alignment in respect to the length of the transcript</param>
		/// <param name="showPlusPlus">show tags aligning on plus strands</param>
		/// <param name="showPlusMinus">show tags aligning on minus strands</param>
		/// <param name="showUnambiguous">show uniquely mapping tags</param>
		/// <param name="showAmbiguous">show ambiguously mapping tags</param>
		/// <param name="longGapLength">1 or greater: this is the length of gaps that should be recognized as long gaps</param>
		/// <param name="showWithLongGaps">True: search tags with long gaps</param>
		/// <param name="showWithoutLongGaps">true: search tags without long gaps (this implies considering short gaps)</param>
		/// <param name="showDatabaseGaps">true: search tags that have long gaps in the database alignment (non senence mutations)</param>
		/// <param name="showQueryGaps">true: seach tags with long gaps in the transcript alignment (considering sequencing errors)</param>
		/// <returns>A instance of SibblingTags having all the tags, that match the filter criteria</returns>
		public SibblingTags GetSubset(int minimumLength, float minimumSimilarity, float minimumCoverage, bool showPlusPlus,bool showPlusMinus, bool showUnambiguous, bool showAmbiguous, int longGapLength, bool showWithLongGaps, bool showWithoutLongGaps,bool showDatabaseGaps, bool showQueryGaps)
		{
			List<IPairwiseNucleotideSequenceAlignmentContainer> filteredTags = new List<IPairwiseNucleotideSequenceAlignmentContainer>();
			foreach (IPairwiseNucleotideSequenceAlignmentContainer tag in this.all)
			{
				// initiate additional variables
				float coverage = (100f*tag.LengthAlignedQuery) / tag.LengthQueryParent.Value;
				// Length, similarity and coverage thresholds are inclusive.
				if 
					(
					   (tag.LengthAlignmentWithoutGaps >= minimumLength )
					&& (tag.SimilarityWithoutGaps >= minimumSimilarity)
					&& (coverage >= minimumCoverage)
					)
				{
					// search overall alignment attributes
					if 
						(
						   ( showPlusPlus &&  tag.PlusPlusStrand)
						|| ( showPlusMinus && !tag.PlusPlusStrand )
						)
					{
						// Count_TotalQueryHits is set by SibblingTagsUtility.GetExpressionProfile;
						// tags not passed through it may match neither branch.
						if
							(
							   ( showUnambiguous && tag.Count_TotalQueryHits == 1 )
							|| ( showAmbiguous && tag.Count_TotalQueryHits > 1 )
							)
						{
							// for gaps
							int countQueryLongGaps = tag.Count_LongGaps_Query(longGapLength);
							int  countDataLongGaps = tag.Count_LongGaps_Database(longGapLength);
							int  countLongGaps = countQueryLongGaps  + countDataLongGaps;
							bool toBeTaken = false;
							// With all four gap flags set, every tag passes regardless of gaps.
							if (showDatabaseGaps && showQueryGaps && showWithoutLongGaps && showWithLongGaps )
							{
								toBeTaken = true;
							}
							else if (showWithoutLongGaps && (countLongGaps == 0))
							{
								toBeTaken = true;
							}
							else if (showWithLongGaps)
							{
								// A tag with long gaps is kept only if it has a long gap of a
								// selected kind.
								if ( (showDatabaseGaps && countDataLongGaps > 0) || (showQueryGaps && countQueryLongGaps >0))
								{
									toBeTaken = true;
								}
							}
							if (toBeTaken)
							{
								filteredTags.Add(tag);
							}
						} // UNIQUE TAGS
					} // STRANDS
				} // OVERALLALIGNMENT
			} // foreach alignment in actual tags

			// build new SibblingTags with the filtered alignments of the old ones, keeping the
			// total tag count and the formater
			SibblingTags subset = new SibblingTags(filteredTags, this.totalTranscripts);
			subset.Formater = this.formater;
			return subset;
		}

		/// <summary>
		/// Gets the number of the tags that mapped to the plus plus strand
		/// </summary>
		public int Count_TagsSense
		{
			get
			{
				// Recounted on every access, linear in the number of tags.
				int countSense = 0;
				for (int i=0;i<this.all.Count;i++)
				{
					if (this.all[i].PlusPlusStrand) countSense++;
				}
				return countSense;
			}
		}
		
		/// <summary>
		/// returns the count of long gaps in all alignments
		/// </summary>
		/// <param name="minimumGapLength">the minimum number of positions seen as a long gap (Greater than 0)</param>
		public int Count_LongGaps(int minimumGapLength)
		{
			int res = 0;
			foreach (IPairwiseNucleotideSequenceAlignmentContainer tag in this.all)
			{
				res+= tag.Count_LongGaps(minimumGapLength);
			}
			return res;
		}

		/// <summary>
		/// returns the count of long gaps in the alignments in the database
		/// </summary>
		/// <param name="minimumGapLength">the minimum number of positions seen as a long gap (Greater than 0)</param>
		public int Count_LongGapsDatabase(int minimumGapLength)
		{
			int res = 0;
			foreach (IPairwiseNucleotideSequenceAlignmentContainer tag in this.all)
			{
				res+= tag.Count_LongGaps_Database(minimumGapLength);
			}
			return res;
		}
		/// <summary>
		/// returns the count of long gaps in the alignments n the query
		/// </summary>
		/// <param name="minimumGapLength">the minimum number of positions seen as a long gap (Greater than 0)</param>
		public int Count_LongGapsQuery(int minimumGapLength)
		{
			int res = 0;
			foreach (IPairwiseNucleotideSequenceAlignmentContainer tag in this.all)
			{
				res+= tag.Count_LongGaps_Query(minimumGapLength);
			}
			return res;
		}

		/// <summary>
		/// Gets the number of tags in the collection that map to the antisense strand.
		/// </summary>
		public int Count_TagsAntisense
		{
			get
			{
				// Every tag not on the plus-plus strand counts as antisense.
				return this.all.Count-this.Count_TagsSense;
			}
		}

		/// <summary>
		/// Gets the percentage of the tags in the whole collection that map to the sense strand.
		/// </summary>
		public float TagsSense_Percent
		{
			get
			{
				// An empty set makes this 0/0, which gives NaN as a float.
				return 100f*this.Count_TagsSense/this.all.Count;
			}
		}
		/// <summary>
		/// Gets or Sets the total count of tags of the data set this instance is 
		/// created with
		/// </summary>
		public int TranscriptomeTagCount
		{
			get
			{
				return this.totalTranscripts;
			}
			set
			{
				this.totalTranscripts = value;
			}
		}
		/// <summary>
		/// Gets or Sets the formater to be used to pretty print the SibblingTags
		/// </summary>
		public ISibblingTagFormater Formater
		{
			get
			{
				return this.formater;
			}
			set
			{
				this.formater = value;
			}
		}

		/// <summary>
		/// Uses the formater specified as a property to do a formated output if a formater has been specified.
		/// </summary>
		/// <returns>the formated text, or null if no formater has been set</returns>
		public override string ToString()
		{
			// Returns null instead of the default type name when no formater is set.
			if (this.formater == null) return null;
			else return this.formater.GetFormated(this);
		}

		#endregion
	}
}
