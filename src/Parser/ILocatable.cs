namespace ESRI.ArcGIS.MetadataTranslator.Parser
{
	/// <summary>
 	/// Summary description for ILocatable.
	/// </summary>
	public interface ILocatable
	{
	   /// <summary>
	   /// Source position of the parsed item, if one was set.
	   /// </summary>
	   Location Location { set; get; }
	}
} 
