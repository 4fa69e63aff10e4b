namespace ESRI.ArcGIS.MetadataTranslator.Model
{
  /// <summary>
  /// Alternatives of which one must hold, written a; b.
  /// </summary>
  public interface IDisjunction : IPredicate, IPredicateContainer
  {
  }
}
