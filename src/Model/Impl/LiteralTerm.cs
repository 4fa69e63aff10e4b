/*
 * Represents a quoted string term: an atomic, ground literal that evaluates as true without
 * consulting the solver, compares by its exact text and prints inside double quotes.
 */
using System;

namespace ESRI.ArcGIS.MetadataTranslator.Model.Impl
{
	/// <summary>
	/// Summary description for Literal.
	/// </summary>
	public class LiteralTerm : AbstractTerm, ILiteralTerm	{ 

		public LiteralTerm(string literal) {
			this.literal = literal;
			this.hashCode = -1;
		}

		#region Implement ICloneable Interface

		public override object Clone() {
			return new LiteralTerm(literal);
		}

		#endregion
 
		#region Implement IExpression Interface
		
		public override void Visit(IExpressionVisitor visitor) {
			visitor.VisitLiteral(this);
		}
		#endregion

		#region Implement IPredicate Interface

		/// <summary>
		/// A literal holds by itself, so the solver and solutions are ignored.
		/// </summary>
		public override bool Eval(ISolver solver, Solutions sols) {			
            return true;
		}

		#endregion

		#region Implement ITerm Interface

		public override bool IsLiteral {
			get {				
				return true;
			}
		}

		public override bool IsAtom {
			get {
				return true;
			}
		}

		public override bool IsGround {
			get {				
				return true;
			}
		}
		#endregion

		#region Implement ILiteralTerm Interface

		public override ILiteralTerm AsLiteral() { 
			return this;
		}

		public string Literal {
			get {				
				return literal;
			}			
		}
		
		#endregion

		#region Override Object

		/// <summary>
		/// The hash is computed from the text on the first call and cached, with -1 meaning not yet
		/// computed.
		/// </summary>
		public override int GetHashCode() {
			if (-1 == this.hashCode) {
				this.hashCode = this.literal.GetHashCode();
			}
			return this.hashCode;
		}

		/// <summary>
		/// Only another LiteralTerm can be equal, and only when the strings match ordinally, so a
		/// NumberTerm with the same text is never equal.
		/// </summary>
		public override bool Equals(object obj) {
			if (obj == null) return false;
			if (this == obj) return true;
			if (obj is LiteralTerm) {
				LiteralTerm other = (LiteralTerm) obj;
				return literal.Equals(other.Literal);
			} else {
				return false;
			}
		}
		
		/// <summary>
		/// printString
		/// </summary>
		/// <returns></returns>
		public override string ToString() {			
			// Quotes are added without escaping, so the text abc prints as "abc".
			return "\"" + literal + "\"";			
		}
		#endregion

		#region Private Members
		private string literal = null;		
		private int hashCode = -1;
		#endregion
	}
}
