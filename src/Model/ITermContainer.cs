namespace ESRI.ArcGIS.MetadataTranslator.Model
{
  /// <summary>
  /// Represents a term that is the aggregation of other terms
  /// </summary>
 	public interface ITermContainer
  {
    /// <summary>
    /// Implementations return a copy of their members.
    /// </summary>
    ITerm[] Terms { get; }
    ITerm this[int index] { get; }
    int Count { get; }
  }
}
