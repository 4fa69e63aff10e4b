using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator
{
  /// <summary>
  /// Accepts expressions as assertions.
  /// </summary>
  public interface IAssert
  {
    /// <summary>
    /// Adds an expression to the assertions held by the model.
    /// </summary>
    void Assert(IExpression expr);
  }
}
