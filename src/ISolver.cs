using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator
{
  /// <summary>
  /// Evaluates expressions and collects their solutions.
  /// </summary>
  public interface ISolver
  {
    /// <summary>
    /// Returns whether the expression succeeded; its results are collected into the solutions.
    /// </summary>
    bool Eval(IExpression expr, Solutions solutions);
    ISolverTracer Tracer { get; set; }
    Unification Unifier { get; }
    /// <summary>
    /// Create solvers for conjunctions and disjunctions.
    /// </summary>
    ISolver CreateConjunctionSolver();
    ISolver CreateDisjunctionSolver();
  }
}
