/*
 * Renames selected variables in an expression by first walking it as a visitor and then
 * instantiating a renamed copy. Visiting fills subset with a mapping from each variable label
 * found in varList to a fresh variable named "auto" plus a number. That name is not already a key
 * in subset or varList. URIs, QNames, literals and numbers contribute nothing. GetNew applies only
 * the mapping gathered so far, so it must be called after the expression has been visited.
 */
using System;
using System.Collections;
using ESRI.ArcGIS.MetadataTranslator.Model;
using ESRI.ArcGIS.MetadataTranslator.Model.Impl;

namespace ESRI.ArcGIS.MetadataTranslator {
public class ExpressionUpdate : AbstractExpressionVisitor {
    private int count = 0;
    private Hashtable varList = new Hashtable();
    private SubstitutionSet subset = new SubstitutionSet();
    private TermFactory terms = new TermFactory();

    /// <summary>
    /// The caller's table replaces the field's initial empty Hashtable and is read, not copied, on
    /// every visit.
    /// </summary>
    public ExpressionUpdate(Hashtable varList) {
        this.varList = varList;
    }
    public override void VisitUnknown(IExpression expr) {
    }

    public IExpression GetNew(IExpression expr) {
        Unification u = new Unification();
        return u.Instantiate(expr, subset);
    }
    public override void VisitVariable(IVarTerm var) {
        // Already-mapped labels are skipped so that repeated occurrences of one variable share one
        // new name; the anonymous variable is never renamed.
        if (subset.Contains(var.VariableLabel) || var.IsAny) {
            return;
        }
        if (varList.ContainsKey(var.VariableLabel)) {
            string name = "auto" + count;
            // Example: varList holds X and auto0, and count is 0. The name auto0 is taken, so X
            // maps to auto1 and count ends at 2.
            while (subset.Contains(name) || varList.ContainsKey(name)) {
                count++;
                name = "auto" + count;
            }
            subset.Add(var.VariableLabel, terms.CreateVariable(name));
            count++;
        }
    }
    public override void VisitURI(IURITerm uri) {
         
        VisitUnknown(uri);
    }
    public override void VisitStruct(IStruct structure) {
         
        this.VisitMembers(structure);
    }
    public override void VisitQName(IQNameTerm qname) {
         
        VisitUnknown(qname);
    }
    public override void VisitLiteral(ILiteralTerm literal) {
         
        VisitUnknown(literal);
    }
    public override void VisitNumber(INumberTerm number) {
         
        VisitUnknown(number);
    }
    public override void VisitRule(IRule rule) {
         
        rule.Head.Visit(this);
        rule.Body.Visit(this);
    }
    public override void VisitConjunction(IConjunction conj) {
         
        VisitPredicateContainer(conj);
    }
    public override void VisitDisjunction(IDisjunction disj) {
         
        VisitPredicateContainer(disj);
    }
    public override void VisitTuple(ITuple tuple) {
         
        VisitMembers(tuple);
    }
    public override void VisitList(ITermList list) {
         
        VisitMembers(list);
    }

    private void VisitMembers(ITermContainer container) {
         
        for (int i = 0; i < container.Count; i++) {
            container.Terms[i].Visit(this);
        }
    }
    private void VisitPredicateContainer(IPredicateContainer pc) {
         
        for (int i = 0; i < pc.Count; i++) {
            pc.Predicates[i].Visit(this);
        }
    }
}
}
