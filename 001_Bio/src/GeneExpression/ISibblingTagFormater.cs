namespace Bio.GeneExpression
{
	/// <summary>
	/// Formats the tags of one gene as a line of a table, with the matching header.
	/// </summary>
	public interface ISibblingTagFormater
	{
		string GetFormated(SibblingTags toFormat);

		string GetHeader();
	}
}
