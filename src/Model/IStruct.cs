namespace ESRI.ArcGIS.MetadataTranslator.Model
{
  /// <summary>
  /// Represents a specialized building block for defining a logic program. 
  ///</summary>
  public interface IStruct : ITerm, ITermContainer
  {
    /// <summary>
    /// The functor of the compound term.
    /// </summary>
    IURITerm Head { get; }
  }		
}
