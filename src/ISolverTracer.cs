using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator
{
  /// <summary>
  /// Receives the ports of a solver as it evaluates expressions.
  /// </summary>
  public interface ISolverTracer
  {
    /// <summary>
    /// Call, Exit, Redo and Fail are the tracing ports. Message carries free text about an
    /// expression.
    /// </summary>
    void Call(IExpression expr, ITraceable traceable);
    void Exit(IExpression expr, ITraceable traceable);
    void Redo(IExpression expr, ITraceable traceable);
    void Fail(IExpression expr, ITraceable traceable);
    void Message(IExpression expr, string message);
  }
}
