/*
 * Implements ITermFactory by mapping each Create overload straight onto a constructor of a
 * Model.Impl class. Every call returns a new term, tuple, struct, list, rule, connective or XML
 * element, and nothing is cached. The only step beyond construction is in CreateNumber. It catches
 * any exception from building the number, logs it through one static log shared by all factories,
 * and returns null, so callers must check for null. Overloads taking single arguments, an IList or
 * an array reach the same kinds of objects; the three-argument CreateStruct packs its arguments
 * into an array first.
 */
using System;
using System.Collections;
using ESRI.ArcGIS.MetadataTranslator.Model;
using ESRI.ArcGIS.MetadataTranslator.Model.Impl;

namespace ESRI.ArcGIS.MetadataTranslator {
public class TermFactory : ITermFactory {
    private static ILog log = LogFactory.CreateLog("TermFactory");

    public TermFactory() {
    }

     
    /// <summary>
    /// This single-argument form gives the QName an empty namespace string.
    /// </summary>
    public IQNameTerm CreateQName(string label) {
        return new QNameTerm("", label);
    }

     
    public IQNameTerm CreateQName(string ns, string label) {
        return new QNameTerm(ns, label);
    }

     
    public IQNameTerm CreateQName(string ns, string label, string qname) {
        return new QNameTerm(ns, label, qname);
    }

     
    public ILiteralTerm CreateLiteral(string label) {
        return new LiteralTerm(label);
    }

     
    /// <summary>
    /// Example: text that NumberTerm rejects is logged, quoted together with the exception message,
    /// and the method returns null instead of throwing.
    /// </summary>
    public INumberTerm CreateNumber(string number) {
        try {
            return new NumberTerm(number);
        } catch (Exception e) {
            log.Error("Error creating number from: \"" + number + "\". " + e.Message);
        }
        return null;
    }

     
    public ITuple CreateTuple(ITerm arg) {
        return new TupleImpl(arg);
    }

     
    public ITuple CreateTuple(ITerm arg1, ITerm arg2) {
        return new TupleImpl(arg1, arg2);
    }

     
    public ITuple CreateTuple(ITerm arg1, ITerm arg2, ITerm arg3) {
        return new TupleImpl(arg1, arg2, arg3);
    }

     
    public ITuple CreateTuple(IList argList) {
        return new TupleImpl(argList);
    }

     
    public ITuple CreateTuple(ITerm[] args) {
        return new TupleImpl(args);
    }

     
    public IStruct CreateStruct(IQNameTerm predicate, ITerm arg1) {
        return new StructImpl(predicate, arg1);
    }

     
    public IStruct CreateStruct(IQNameTerm predicate, ITerm arg1, ITerm arg2) {
        return new StructImpl(predicate, arg1, arg2);
    }

     
    public IStruct CreateStruct(IQNameTerm predicate, ITerm arg1, ITerm arg2, ITerm arg3) {
        return new StructImpl(predicate, new ITerm[] { arg1, arg2, arg3 });
    }

     
    public IStruct CreateStruct(IQNameTerm predicate, IList argList) {
        return new StructImpl(predicate, argList);
    }

     
    public IStruct CreateStruct(IQNameTerm predicate, ITerm[] args) {
        return new StructImpl(predicate, args);
    }

     
    public ITermList CreateList() {
        return new TermListImpl();
    }

     
    public ITermList CreateList(ITerm arg1) {
        return new TermListImpl(arg1);
    }

     
    public ITermList CreateList(ITerm arg1, ITerm arg2) {
        return new TermListImpl(arg1, arg2);
    }

     
    public ITermList CreateList(IList argList) {
        return new TermListImpl(argList);
    }

     
    public ITermList CreateList(ITerm[] args) {
        return new TermListImpl(args);
    }

     
    public IVarTerm CreateVariable(string label) {
        return new VarTerm(label);
    }

     
    public IURITerm CreateURI(string uri) {
        return new URITerm(uri);
    }

     
    /// <summary>
    /// The implication flag goes to RuleImpl unchanged; the overload below also passes an array of
    /// guard predicates.
    /// </summary>
    public IRule CreateRule(ITerm head, IPredicate body, bool implication) {
        return new RuleImpl(head, body, implication);
    }

     
    public IRule CreateRule(ITerm head, IPredicate[] guard, IPredicate body, bool implication) {
        return new RuleImpl(head, guard, body, implication);
    }

     
    public IConjunction CreateConjunction(IPredicate[] predicates) {
        return new Conjunction(predicates);
    }

     
    public IConjunction CreateConjunction(IList predicates) {
        return new Conjunction(predicates);
    }

     
    public IDisjunction CreateDisjunction(IPredicate[] predicates) {
        return new Disjunction(predicates);
    }

     
    /// <summary>
    /// startEl is passed through unchanged to XmlStartElementImpl.
    /// </summary>
    public IXmlStartElement CreateXmlElement(IQNameTerm qname, bool startEl) {
        return new XmlStartElementImpl(qname, startEl);
    }
}
}
