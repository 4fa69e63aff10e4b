/*
 * Builds the terms, predicates, rules and lists of the logic program, so callers can create any of
 * them through one interface without naming an implementation class.
 */
using System.Collections;

using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator
{
  /// <summary>
  /// Creates the terms and predicates of the logic program.
  /// </summary>
  public interface ITermFactory
  {
    /// <summary>
    /// A qualified name can be built from a label alone, from a namespace and label, or from those
    /// two plus the prefixed name text.
    /// </summary>
    IQNameTerm CreateQName(string label);
    IQNameTerm CreateQName(string ns, string label);
    IQNameTerm CreateQName(string ns, string label, string qname);

    ILiteralTerm CreateLiteral(string label);
    INumberTerm CreateNumber(string number);

    ITuple CreateTuple(ITerm arg);
    ITuple CreateTuple(ITerm arg1, ITerm arg2);
    ITuple CreateTuple(ITerm arg1, ITerm arg2, ITerm arg3);
    /// <summary>
    /// The IList overloads take untyped lists, so the element types are checked only when an
    /// implementation casts each element.
    /// </summary>
    ITuple CreateTuple(IList argList);
    ITuple CreateTuple(ITerm[] args);

    IStruct CreateStruct(IQNameTerm predicate, ITerm arg1);
    IStruct CreateStruct(IQNameTerm predicate, ITerm arg1, ITerm arg2);
    IStruct CreateStruct(IQNameTerm predicate, IList argList);
    IStruct CreateStruct(IQNameTerm predicate, ITerm[] args);

    IVarTerm CreateVariable(string label);
    IURITerm CreateURI(string uri);

    /// <summary>
    /// The impl flag selects how a rule reads: RuleImpl prints " --&gt; " between head and body
    /// when it is true and " &lt;-- " when it is false.
    /// </summary>
    IRule CreateRule(ITerm term, IPredicate expr, bool impl);
    IRule CreateRule(ITerm term, IPredicate[] guard, IPredicate expr, bool impl);

    IConjunction CreateConjunction(IPredicate[] predicates);
    IConjunction CreateConjunction(IList predicates);
    IDisjunction CreateDisjunction(IPredicate[] predicates);

    /// <summary>
    /// startEl chooses between an opening and a closing tag, matching the flag taken by the
    /// XmlStartElementImpl constructor.
    /// </summary>
    IXmlStartElement CreateXmlElement(IQNameTerm qname, bool startEl);

    ITermList CreateList();
    ITermList CreateList(ITerm arg1);
    ITermList CreateList(ITerm arg1, ITerm arg2);
    ITermList CreateList(IList argList);
    ITermList CreateList(ITerm[] args);
  }
}
