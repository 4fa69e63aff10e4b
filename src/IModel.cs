namespace ESRI.ArcGIS.MetadataTranslator
{
  /// <summary>
  /// A model holds assertions and solves goals against them.
  /// </summary>
  public interface IModel : IAssert, ISolver
  {
    /// <summary>
    /// Evaluates the rules against the asserted facts.
    /// </summary>
    void EvaluateRules();
  }
}
