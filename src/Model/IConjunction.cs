namespace ESRI.ArcGIS.MetadataTranslator.Model
{
  /// <summary>
  /// Predicates that must all hold, written a, b.
  /// </summary>
  public interface IConjunction : IPredicate, IPredicateContainer
  {
  }
}
