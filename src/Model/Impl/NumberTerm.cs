/*
 * Represents a numeric term whose text is parsed once, in the constructor, into a double.
 * Equality, hashing, printing and the integer conversions all work from that value, and the
 * original text is kept only for cloning.
 */
using System;
using System.Globalization;

namespace ESRI.ArcGIS.MetadataTranslator.Model.Impl
{
	/// <summary>
	/// A numeric literal term.
	/// </summary>
	public class NumberTerm : AbstractTerm, INumberTerm	{ 

		/// <summary>
		/// Fixed cultures make parsing and printing independent of the machine's current culture.
		/// </summary>
		private static CultureInfo enCulture = new CultureInfo("en-US");
		private static CultureInfo frCulture = new CultureInfo("fr-FR");
		private const char COMMA = ',';

		public NumberTerm(string literal) {
			this.literal = literal;
			if (literal.IndexOf(COMMA) >= 0) {
				this.doubleValue = Convert.ToDouble(literal, frCulture);
			} else {				
				this.doubleValue = Convert.ToDouble(literal, enCulture);
			}
			// The hash is taken from the value, as Equals compares values, so "1.0" and "1" hash
			// alike.
			this.hashCode = this.doubleValue.GetHashCode();
		}

		#region Implement ICloneable Interface

		public override object Clone() {
			return new NumberTerm(literal);
		}

		#endregion
 
		#region Implement IExpression Interface
		
		public override void Visit(IExpressionVisitor visitor) {
			visitor.VisitNumber(this);
		}
		#endregion

		#region Implement IPredicate Interface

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

		public override bool IsNumber {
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

		public override INumberTerm AsNumber() { 
			return this;
		}

		/// <summary>
		/// Returns the normalised value, not the constructor text: "3,5" reads back as "3.5".
		/// </summary>
		public string Literal {
			get {				
				return ToString();
			}			
		}

		/// <summary>
		/// Convert rounds to the nearest integer with ties to even, so 2.5 gives 2 and 3.5 gives 4;
		/// values out of range throw OverflowException.
		/// </summary>
		public int ToInt() {
			return Convert.ToInt32(doubleValue);
		}
		public long ToLong() {
			return Convert.ToInt64(doubleValue);
		}
		public double ToDouble() {
			return doubleValue;
		}

		#endregion

		#region Override Object

		public override int GetHashCode() {			
			return this.hashCode;
		}

		/// <summary>
		/// Equal only to another NumberTerm with the same double, so "1" and "1.0" match.
		/// </summary>
		public override bool Equals(object obj) {
			if (obj == null) return false;
			if (this == obj) return true;
			if (obj is NumberTerm) {
				NumberTerm other = (NumberTerm) obj;
				return this.doubleValue == other.doubleValue;
			} else {
				return false;
			}
		}
		
		/// <summary>
		/// printString
		/// </summary>
		/// <returns></returns>
		public override string ToString() {			
			return doubleValue.ToString(enCulture);			
		}
		#endregion

		#region Private Members
		private string literal = null;		
		private double doubleValue;
		private int hashCode = -1;
		#endregion
	}
}
