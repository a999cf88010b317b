using System;
using System.Collections.Generic;
using System.IO;
using Bio.Alignment.Pairwise;
using Bio.SNP;

namespace Bio.GeneExpression
{
	/// <summary>
	/// This class represents a set of transcripts that belong to the same database gene.
	/// It holds information of the transcripts and provides methods to do in depth analysis of the records in the DB.
	/// </summary>
	public class SibblingTagsInfo
	{
		#region privates
		/// <summary>
		/// the pairwise alignments that make up the set
		/// </summary>
		private SibblingTags transcripts;
		/// <summary>
		/// the SNPs in the transcripts that are found by the transcripts, in respect to the gene database
		/// </summary>
		private SibblingSNPs snps;
		/// <summary>
		/// the alleles in the transcripts that are found by the transcripts, in respect to the global SNPs of the transcripts
		/// </summary>
		private SibblingSNPs alleles;
		/// <summary>
		/// the database parent of all the pairwise alignments hold in this collection
		/// </summary>
		private string databaseParent;

		private ISNPQualityAlignment snpQualityAssess = new SNPAlignmentQualityAssessment(15);
		#endregion
		#region constructors
		/// <summary>
		/// creates an instance of the class and sets the pairwise alignments and the database parent id
		/// </summary>
		/// <param name="transcripts">the pairwise alignments that belongs to the same database gene</param>
		/// <param name="totalTranscriptNumber">the count of transcripts that was given to the tagselection software as a whole</param>
		public SibblingTagsInfo(List<IPairwiseNucleotideSequenceAlignmentContainer> transcripts, int totalTranscriptNumber)
		{
			// Built before the empty check, so an empty list still throws here with no gene set.
			this.transcripts = new SibblingTags(transcripts, totalTranscriptNumber);
			if (transcripts.Count <1) throw new InvalidDataException("transcription must have at least once occured");
			databaseParent = transcripts[0].DatabaseParent;
		}
		#endregion

		/// <summary>
		/// extracts the global SNPs of the database gene the Transcripts are assigned to using the extractor given
		/// </summary>
		/// <param name="prototype">the SNP extractor to be used for SNP detection and extraction</param>
		public void ExtractSNPs(ISNPExtractor prototype)
		{
			List<Bio.SNP.SNP> result = new List<Bio.SNP.SNP>();
			foreach(IPairwiseNucleotideSequenceAlignmentContainer alignment in this.Transcripts.GetTags())
			{
				// Sets the extractor on the shared alignments, replacing whatever they had before.
				alignment.SNPExtractor = prototype;
				result.AddRange(alignment.GetSNPs());
			}
			// SNP sites from all alignments are merged into sites for this gene.
			this.snps = new SibblingSNPs(SNPUtility.GetSNPSites(result));
		}
		/// <summary>
		/// returns the id of the database gene the transcripts assigned to it
		/// </summary>
		private string DatabaseParent
		{
			get
			{
				return this.databaseParent;
			}
		}

		/// <summary>
		/// extracts the SNP alleles of the transcripts the are assigned to the gene using the extractor given
		/// </summary>
		/// <param name="prototype">the SNP extracto to be used for SNP detection and extraction</param>
		public void ExtractSNPAlleles(ISNPExtractor prototype)
		{
			List<Bio.SNP.SNP> result = new List<Bio.SNP.SNP>();
			foreach(IPairwiseNucleotideSequenceAlignmentContainer alignment in this.Transcripts.GetTags())
			{
				alignment.SNPExtractor = prototype;
				result.AddRange(alignment.GetSNPs());
			}
			// Same steps as ExtractSNPs but stored as alleles, using the given extractor.
			this.alleles = new SibblingSNPs(SNPUtility.GetSNPSites(result));
		}
		/// <summary>
		/// extracts the global SNP alleles of the transcripts given SNP information about the gene taken from the global pairwise alignments
		/// </summary>
		public void ExtractSNPAlleles()
		{
			List<Bio.SNP.SNP> result = new List<Bio.SNP.SNP>();
			// ExtractSNPs must run first so the gene's SNP sites exist.
			if (this.Transcripts == null || this.SNPs == null) throw new InvalidOperationException("SNP allele extraction is only possible if the Transcripts and the SNPs have been instanciated");
			Dictionary<string,List<SNPSite>> parentSnp = new Dictionary<string,List<SNPSite>>();
			// The extractor reads only this gene's sites, keyed by its DatabaseParent.
			parentSnp.Add(this.Transcripts.DatabaseParent,this.SNPs.SNPSites);
			FullSNPExtractorSite extractor = new FullSNPExtractorSite(parentSnp);

			foreach(IPairwiseNucleotideSequenceAlignmentContainer alignment in this.Transcripts.GetTags())
			{
				// Replaces each alignment's extractor, so later GetSNPs calls use the site
				// extractor.
				alignment.SNPExtractor = extractor;
				result.AddRange(alignment.GetSNPs());
			}
			this.alleles = new SibblingSNPs(SNPUtility.GetSNPSites(result));
		}
		/// <summary>
		/// Gets the sibblingtags object that represents the transcript to database alignments
		/// </summary>
		public SibblingTags Transcripts{get{return this.transcripts;}}

		/// <summary>
		/// Gets the sibblingSNP object that represents the SNPs detected for the sibblingtags
		/// </summary>
		public SibblingSNPs SNPs{get{return this.snps;}}

		/// <summary>
		/// Gets the sibblingSNP object that represents the SNP aleles detected for the sibblingtags
		/// </summary>
		public SibblingSNPs Alleles{get{return this.alleles;}}

	}
}
