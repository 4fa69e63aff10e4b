using System;

namespace ESRI.ArcGIS.MetadataTranslator.Model
{
  /// <summary>
  /// Summary description for IPredicate.
  /// </summary>
  public interface IPredicate : IExpression, ICloneable
  {
    /// <summary>
    /// Evaluate the predicate.  If the predicates evaluates without fail, this method should return true.
    /// </summary>
    bool Eval(ISolver solver, Solutions sols);
  }
}
