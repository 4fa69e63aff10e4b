/*
 * Declares one callback per kind of expression. The shown term and rule classes call the matching
 * callback with themselves from their Visit methods, except XmlStartElementImpl, so a visitor can
 * handle each kind without type tests.
 */
using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator
{
  /// <summary>
  /// Visits each kind of expression of the logic program.
  /// </summary>
  public interface IExpressionVisitor
  {
    void VisitStruct(IStruct structure);
    void VisitQName(IQNameTerm qname);
    void VisitLiteral(ILiteralTerm literal);
    void VisitNumber(INumberTerm number);
    void VisitRule(IRule rule);
    void VisitURI(IURITerm uri);
    void VisitVariable(IVarTerm var);
    void VisitTuple(ITuple tuple);
    void VisitConjunction(IConjunction conj);
    void VisitDisjunction(IDisjunction disj);
    void VisitList(ITermList list);
  }
}
