namespace ESRI.ArcGIS.MetadataTranslator.Model
{
  /// <summary>
  /// Represents a compound predicate that is a comma separated list of
  /// other predicates
  /// </summary>
  public interface IPredicateContainer
  {
    /// <summary>
    /// Indexed access to the predicates joined in this compound predicate.
    /// </summary>
    IPredicate this[int index] { get; }
    int Count { get; }
    IPredicate[] Predicates { get; }
  }
}
