/*
 * Gives a visitor whose typed Visit methods all fall back to the single abstract VisitUnknown. A
 * subclass implements VisitUnknown and overrides only the kinds it treats specially. Any kind left
 * alone reaches VisitUnknown as a plain IExpression.
 */
using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator {
	/// <summary>
	/// Hands every kind of expression to VisitUnknown; subclasses override the kinds they handle.
	/// </summary>
	public abstract class AbstractExpressionVisitor : IExpressionVisitor {
		/// <summary>
		/// Receives every kind that is not overridden, so it must cope with any expression,
		/// including rules and containers.
		/// </summary>
		public abstract void VisitUnknown(IExpression expr);

		public virtual void VisitStruct(IStruct structure) {
			VisitUnknown(structure);
		}

		public virtual void VisitQName(IQNameTerm qname) {
			VisitUnknown(qname);
		}

		public virtual void VisitLiteral(ILiteralTerm literal) {
			VisitUnknown(literal);
		}

		public virtual void VisitNumber(INumberTerm number) {
			VisitUnknown(number);
		}

		public virtual void VisitRule(IRule rule) {
			VisitUnknown(rule);
		}

		public virtual void VisitURI(IURITerm uri) {
			VisitUnknown(uri);
		}

		public virtual void VisitVariable(IVarTerm var) {
			VisitUnknown(var);
		}

		public virtual void VisitTuple(ITuple tuple) {
			VisitUnknown(tuple);
		}

		public virtual void VisitConjunction(IConjunction conj) {
			VisitUnknown(conj);
		}

		public virtual void VisitDisjunction(IDisjunction disj) {
			VisitUnknown(disj);
		}

		public virtual void VisitList(ITermList list) {
			VisitUnknown(list);
		}
	}
}
