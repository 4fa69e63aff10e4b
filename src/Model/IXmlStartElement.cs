namespace ESRI.ArcGIS.MetadataTranslator.Model
{
	/// <summary>
	/// Summary description for IXmlStartElement.
	/// </summary>
	public interface IXmlStartElement : ITerm
	{
	  /// <summary>
	  /// Name of the element; the same type also represents end tags.
	  /// </summary>
	  IQNameTerm QNameTerm { get; }
	}
}
