namespace ESRI.ArcGIS.MetadataTranslator.Model
{
	/// <summary>
	/// Summary description for IQNameTerm.
	/// </summary>
	public interface IQNameTerm : IURITerm
	{
    /// <summary>
    /// The namespace, local label and qualified name of the term.
    /// </summary>
    string Namespace { get; }
    string Label { get; }
    string QName { get; }
	}
}
