/*
 * Defines the token kinds the scanner produces, nested in Tokens. The abstract Token records a
 * position and answers each kind query with false, while its value getters throw ScanException.
 * Each subclass overrides only the queries for its own kind, so a parser tests a token with
 * IsOperator, IsIdentifier, IsLiteral or IsEOF and then reads the matching value. URIToken answers
 * as an identifier, just like QNameToken.
 */
using System;

namespace ESRI.ArcGIS.MetadataTranslator.Parser
{
	public class Tokens {
		public Tokens() {
		}

		public abstract class Token : ILocatable {
            protected Token(short lineNumber, short colNumber) : this((string) null, lineNumber, colNumber)
            {
            }

            protected Token(string optionalFileName, short lineNumber, short colNumber)
            {
				this.optionalFileName = optionalFileName; 
				this.lineNumber = lineNumber; 
				this.columnNumber = colNumber; 
			}

            private string optionalFileName;
		    private short lineNumber;
		    private short columnNumber;
		    /// <summary>
		    /// Built on first read and then reused.
		    /// </summary>
		    private Location location;
		    /// <summary>
		    /// The setter discards its value, so a token's position cannot change after
		    /// construction.
		    /// </summary>
		    public Location Location 
		    {
			get { 
				if (location == null)
					location = new Location(optionalFileName, lineNumber, columnNumber);
				return location;
			}
			set { /* I'm immutable... */ } 
		    }

		    public virtual bool IsIdentifier() {
				return false;
			}
			public virtual bool IsIdentifier(string id) { 
				return false;
			}
			/// <summary>
			/// The value getters throw on the wrong kind, so check with the matching Is method
			/// first.
			/// </summary>
			public virtual string Identifier {
				get { 
					throw new Parser.Scanner.ScanException("Not an identifier token");
				}
			}

			public virtual bool IsLiteral() {
				return false;
			}

			public virtual bool IsNumericLiteral() {
				return false;
			}
			
			public virtual string LiteralValue {
				get {
					throw new Parser.Scanner.ScanException("Not a literal token"); 
				}
			}

			public virtual bool IsOperator() {
				return false;
			}
			public virtual bool IsOperator(string o) {
				return false;
			}
			public virtual bool IsOperator(string[] os) {
				return false;
			}
			public virtual string Operator {
				get { 
					throw new Parser.Scanner.ScanException("Not an operator token");
				}
			}
			public virtual bool IsEOF {
				get {
					return false;
				}
			}
		}

		/// <summary>
		/// Once the reader is exhausted, each further scan returns a new one of these.
		/// </summary>
		public class EOFToken : Tokens.Token {
			public EOFToken(short lineNumber, short colNumber) : base(lineNumber, colNumber) {
			}
			public EOFToken(string optionalFileName, short lineNumber, short colNumber) : base(optionalFileName, lineNumber, colNumber) {
			}
			public override bool IsEOF {
				get { 
					return true;
				}
			}
			public override string ToString() {
				return "End-Of-File"; 
			}
		}

		public class OperatorToken : Tokens.Token {
			private string op;
			public OperatorToken(string op, string optionalFileName, short lineNumber, short colNumber) : base(optionalFileName, lineNumber, colNumber) { 
				this.op = op;
			}
			public OperatorToken(string op, short lineNumber, short colNumber) : base(lineNumber, colNumber) {
				this.op = op;
			}
			public override bool IsOperator() {
				return true;
			}
			/// <summary>
			/// Exact, case-sensitive comparison with the operator text.
			/// </summary>
			public override bool IsOperator(string o) {
				return (op == o);
			}
			/// <summary>
			/// True if the operator equals any entry; an empty array gives false.
			/// </summary>
			public override bool IsOperator(string[] os) {
				for (int i = 0; i < os.Length; ++i) {
					if (op == os[i]) 
						return true;
				}
				return false;
			}
			public override string Operator {
				get {
					return op;
				}
			}
			public override string ToString() {
				return op;
			}
		}

		/// <summary>
		/// ':' is allowed in identifiers, so a prefixed name like "a:b" is held and returned whole.
		/// </summary>
		public class QNameToken : Tokens.Token {
			private string identifier;
			public QNameToken(string identifier, short lineNumber, short colNumber) : base(lineNumber, colNumber) {
				this.identifier = identifier;
			}
			public QNameToken(string identifier, string optionalFileName, short lineNumber, short colNumber) : base(optionalFileName, lineNumber, colNumber) {
				this.identifier = identifier;
			}
			public override bool IsIdentifier() {
				return true;
			}
			public override bool IsIdentifier(string id) {
				return identifier.Equals(id);
			}
			public override string Identifier {
				get {
					return identifier;
				}
			}
			public override string ToString() {
				return identifier;
			}
		}

		public class URIToken : Tokens.Token {
			private string identifier;
			public URIToken(string identifier, short lineNumber, short colNumber) : base(lineNumber, colNumber) {
				this.identifier = identifier;
			}
			public URIToken(string identifier, string optionalFileName, short lineNumber, short colNumber) : base(optionalFileName, lineNumber, colNumber) {
				this.identifier = identifier;
			}
			/// <summary>
			/// A URI counts as an identifier, so IsIdentifier cannot tell it from a QNameToken;
			/// only the token's type separates them.
			/// </summary>
			public override bool IsIdentifier() {
				return true;
			}
			public override bool IsIdentifier(string id) {
				return identifier.Equals(id);
			}
			public override string Identifier {
				get {
					return identifier;
				}
			}
			public override string ToString() {
				return identifier;
			}
		}

		/// <summary>
		/// Holds the text between the quotes, without them; IsNumericLiteral stays false.
		/// </summary>
		public class LiteralStringToken: Tokens.Token {
			private string literal;
			public LiteralStringToken(string literal, short lineNumber, short colNumber) : base(lineNumber, colNumber) {
				this.literal = literal;
			}
			public LiteralStringToken(string literal, string optionalFileName, short lineNumber, short colNumber) : base(optionalFileName, lineNumber, colNumber) {
				this.literal = literal;
			}
			public override bool IsLiteral() {
				return true;
			}
			public override string LiteralValue {
				get {
					return literal;
				}
				
			}
			public override string ToString() {
				return literal;
			}
		}

		/// <summary>
		/// Keeps the number as scanned text, such as "-5", "0.5" or "1.5E-3"; parsing happens only
		/// in the conversion methods.
		/// </summary>
		public class LiteralNumberToken: Tokens.Token {
			private string literal;
			public LiteralNumberToken(string literal, string optionalFileName, short lineNumber, short colNumber) : base(optionalFileName, lineNumber, colNumber) {
				this.literal = literal;
			}
			public LiteralNumberToken(string literal, short lineNumber, short colNumber) : base(lineNumber, colNumber) {
				this.literal = literal;
			}
			public override bool IsLiteral() {
				return true;
			}
			public override bool IsNumericLiteral() { 
				return true;
			}
			public override string LiteralValue {
				get {
					return literal;
				}
			}
			/// <summary>
			/// Convert.ToInt32 throws FormatException for text with '.' or 'E', and
			/// OverflowException outside the int range.
			/// </summary>
			public int ToInt() {
				return Convert.ToInt32(literal);
			}
			public long ToLong() {
				return Convert.ToInt64(literal);
			}
			public double ToDouble() {
				return Convert.ToDouble(literal);
			}
			public override string ToString() {
				return literal;
			}
		}
	}
}
