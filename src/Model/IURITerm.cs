namespace ESRI.ArcGIS.MetadataTranslator.Model
{
	/// <summary>
	/// Represents a identifier for a particular data term.
	/// </summary>
	public interface IURITerm : IAtom
	{
    /// <summary>
    /// The identifier string; equality compares it.
    /// </summary>
    string URI { get; }	
	}
}
