using Bio.Alignment.Pairwise;

namespace Bio.GeneExpression
{
  /// <summary>
  /// Hold an pairwise alignment of 2 sequences and the count of times the same query occured in the input data
  /// </summary>
  public class Tag
  {
	#region privates
	  /// <summary>
	  /// the pairwise alignment of the transcripts with the genome/transcriptome database
	  /// </summary>
	  private IPairwiseNucleotideSequenceAlignmentContainer pairwiseAlignment;

	  /// <summary>
	  /// initial the value taken to be the count of the tag, has to be modified if the data has been prepared/preprocessed
	  /// </summary>
	  private int countTagHits = 1;
	  #endregion

	#region constructors

	  /// <summary>
	  /// Initialaizes the tag with a pairwise alignment of a transcript on a database sequence
	  /// </summary>
	  /// <param name="pairwiseAlignment">a pairwise alignment of a transcript on a database sequence</param>
	public Tag(IPairwiseNucleotideSequenceAlignmentContainer pairwiseAlignment) 
	{
	  // The count of hits starts at 1, so a new tag counts as unique until Count_TagHits is
	  // changed.
	  this.pairwiseAlignment = pairwiseAlignment;
	}
	#endregion

	#region accessors

	  /// <summary>
	  /// Gets /Sets a pairwise alignment of a transcript on a database sequence
	  /// </summary>
	public IPairwiseNucleotideSequenceAlignmentContainer PairwiseNucleotideSequenceAlignment 
	{
	  get 
	  {
		return this.pairwiseAlignment;
	  }
	  set
	  {
		this.pairwiseAlignment = value;
	  }
	}

	
	  /// <summary>
	  /// Gets / Sets the count of transcripts corresponding to this tag. This can be used for unique filtering
	  /// </summary>
	public int Count_TagHits
	{
	  get 
	  {
		return this.countTagHits;
	  }
	  set
	  {
		this.countTagHits = value;
	  }
	}
	  #endregion
	  
	/// <summary>
	/// check if the tags uniquely matches a transcript
	/// </summary>
	public bool IsUniqueTag
	{
	  get
	  {
		// Any value other than exactly 1, including 0, counts as not unique.
		if ( this.countTagHits != 1 ) return false;
		else return true;
	  }
	}
  }
}
