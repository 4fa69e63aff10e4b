using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator
{
  /// <summary>
  /// Gets callbacks while a schema model is validated.
  /// </summary>
  public interface IValidationObserver
  {
    void StartValidation(string source);
    void EndValidation();
    /// <summary>
    /// Called for each expression that is tested; the bool returned is the observer's answer.
    /// </summary>
    bool TestValidation(IExpression expr);
    bool ValidationFailed(IExpression expr);
  }
}
