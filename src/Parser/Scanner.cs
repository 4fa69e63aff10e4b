/*
 * Turns a text stream into tokens one character at a time, tracking the current character and its
 * line and column. The constructor reads the first character and scans two tokens ahead. Read
 * hands out the first token, shifts the second forward and scans a new one, while Peek shows the
 * first without moving. internalRead skips spaces and comments, then branches on the current
 * character to identifiers, numbers, quoted strings, angle-bracket URIs, or operators found by
 * longest match in a shared table. Read folds a '-' directly followed by a number token into one
 * negative number literal, and errors surface as ScanException.
 */
using System; 
using System.IO;
using System.Text;
using System.Collections; 

namespace ESRI.ArcGIS.MetadataTranslator.Parser
{
    /// <summary>
    /// Fishy Scanner.
    /// </summary>
    public class Scanner
    {
		/// <summary>
		/// Set to true to print each token read to standard error; Peek also logs there, and URI
		/// scans log to standard output.
		/// </summary>
		private static bool TRACE = false; 
        /// <summary>
        /// Holds each accepted operator text as both key and value; it is static, so every Scanner
        /// shares it, and each constructor replaces it with a new table.
        /// </summary>
        private static Hashtable OPERATORS; 

		/// <summary>
		/// Wraps the string in a StringReader so scanning starts at its first character.
		/// </summary>
		public Scanner(string str) : this(new StringReader(str))
		{
			
		}
		public Scanner(TextReader reader)
		{
            OPERATORS = new Hashtable(); 
            // Operators longer than one character, such as "<--" and "-->", need every shorter
            // prefix listed too, because scanOperators grows a match one character at a time and
            // stops at the first text not in the table.
            string[] sOperators = new string[] {"(", ")", ",", ".", "=", "<", "<-", "<--", "+", "-", "--", "-->", "{", "}", "/", "</", ">", "[", "]", ";"}; 
            foreach (string s in sOperators) {
                OPERATORS.Add(s, s);
            }

			this.reader = reader; 
			// Loads the first character before any token is scanned, since internalRead starts
			// from nextChar; the two reads that follow fill the lookahead, so scan errors in the
			// first two tokens surface from the constructor.
			readNextChar();
			nextToken = internalRead();
            nextButOneToken = internalRead();
		}
		/// <summary>
		/// The character not yet consumed by any token, or -1 at end of input.
		/// </summary>
		private int nextChar = -1;
		/// <summary>
		/// Counts only ' ' characters, not tabs or line breaks; spaces on both sides of a comment
		/// add up, since it is reset only once per token.
		/// </summary>
		private string lastWhitespace = "";
		/// <summary>
		/// Marks that the last character was '\r', so a '\n' right after it does not count a second
		/// line break.
		/// </summary>
		private bool crLfPending = false;
		/// <summary>
		/// Line of nextChar, starting at 0 for the first line.
		/// </summary>
		private short nextCharLineNumber = 0;
		/// <summary>
		/// Restarts at 0 on a line break and becomes 1 at the first character of the next line.
		/// </summary>
		private short nextCharColumnNumber = 0;
		/// <summary>
		/// Two-token lookahead: nextToken is what Peek and Read return, and nextButOneToken lets
		/// Read see whether a '-' is followed by a number.
		/// </summary>
		private Tokens.Token nextToken;
        private Tokens.Token nextButOneToken;
		/// <summary>
		/// Position of the token being scanned, taken from its first character; EOF tokens reuse
		/// the last value.
		/// </summary>
		private short tokenLineNumber;
		private short tokenColumnNumber;

		/// <summary>
		/// Returns nextToken and advances the lookahead. For "a - 5", construction leaves a and '-'
		/// in the slots; Read returns a, shifts '-' forward, scans 5 into the second slot and,
		/// seeing the pair, replaces them with the literal "-5", so the next Read gives -5. Because
		/// "--" is a listed operator, "--5" stays an operator and a number.
		/// </summary>
		public Tokens.Token Read() {
            Tokens.Token returnValue = nextToken;
            // Catches a pair the shifting branch could not merge: the first two tokens from the
            // constructor, or the two freshly scanned after an earlier merge here, as in "-5 - 3".
            if (returnValue.IsOperator("-") && nextButOneToken.IsNumericLiteral()) // trick around '-' operator, used atm nowhere else in the syntax.
            {
                // The merged literal takes tokenLineNumber and tokenColumnNumber, which at this
                // point hold the position of the most recently scanned token rather than that of
                // the '-'.
                returnValue = new Tokens.LiteralNumberToken("-" + nextButOneToken.LiteralValue, this.tokenLineNumber, this.tokenColumnNumber);
                // Both slots are refilled because the '-' and the number were two tokens.
                nextToken = internalRead();
                nextButOneToken = internalRead();
                if (TRACE) System.Console.Error.WriteLine("[SCANNER] reading token '-' merged: " + returnValue.ToString()); 
            }
            else
            {
                nextToken = nextButOneToken;
                nextButOneToken = internalRead();

                // Merging here as well means Peek already shows the negative literal.
                if (nextToken.IsOperator("-") && nextButOneToken.IsNumericLiteral())
                {
                    nextToken = new Tokens.LiteralNumberToken("-" + nextButOneToken.LiteralValue, this.tokenLineNumber, this.tokenColumnNumber);
                    nextButOneToken = internalRead();
                    if (TRACE) System.Console.Error.WriteLine("[SCANNER] reading token '-' merged2: " + returnValue.ToString()); 
                }
                else if (TRACE) System.Console.Error.WriteLine("[SCANNER] reading token: " + returnValue.ToString()); 
            }
			return returnValue;
		}
		/// <summary>
		/// Repeated calls return the same token until Read is called.
		/// </summary>
		public Tokens.Token Peek() {
			if (TRACE) Console.Error.WriteLine("peek() => \"" + nextToken + "\""); 
			return nextToken;
		}

		/// <summary>
		/// Advances one character and keeps line and column in step. "\r\n", a lone "\r" and a lone
		/// "\n" each count as one line break; end of input (-1) falls to the last branch and only
		/// moves the column.
		/// </summary>
		private void readNextChar() {
			nextChar = reader.Read();

			if (nextChar == '\r') {
				++nextCharLineNumber;
				nextCharColumnNumber = 0;
				crLfPending = true; 
			} else if (nextChar == '\n') {
				if (crLfPending) 
					crLfPending = false;
				else {
					++nextCharLineNumber;
					nextCharColumnNumber = 0;
				} 
			} else {
				++nextCharColumnNumber;
				crLfPending = false;
			}
		}

		/// <summary>
		/// Scans one token starting at nextChar and leaves nextChar on the first character after
		/// it. The outer loop alternates between skipping whitespace and skipping comments until
		/// neither comes next; each branch after it is chosen by the token's first character.
		/// </summary>
		private Tokens.Token internalRead() {
			if (nextChar == -1) 
				return new Tokens.EOFToken(tokenLineNumber, tokenColumnNumber);

			lastWhitespace = "";
			while (true) {
				while (Char.IsWhiteSpace((char) nextChar)) {
					if (' ' == nextChar)
						lastWhitespace += " "; 

					readNextChar();
					if (nextChar == -1) 
						return new Tokens.EOFToken(tokenLineNumber, tokenColumnNumber);
				}

				// could be a comment?
				if (nextChar == '/') {
					// The character after '/' decides between a line comment, a block comment,
					// "/=" and a plain "/"; the last two take the position of the '/'.
					tokenLineNumber = nextCharLineNumber;
					tokenColumnNumber = nextCharColumnNumber;
					readNextChar();

					switch (nextChar) {
						case '/':
							// A line comment runs up to, but not including, its line break, which
							// the whitespace loop then skips; end of input inside it yields EOF.
							while (true) {
								readNextChar();
								if (nextChar == '\r') {
									break;
								}
								if (nextChar == '\n') {
									break;
								}
								if (nextChar == -1) {
									return new Tokens.EOFToken(tokenLineNumber, tokenColumnNumber);
								}
							}
							break; 
                        case '=':
                            readNextChar();
                            return new Tokens.OperatorToken("/=", tokenLineNumber, tokenColumnNumber);
                        case '*':
                            bool seenStar = false; 
                            while (true) {
                                readNextChar(); 
                                if (nextChar == -1) 
                                    throw new ScanException("EOF in C-style comment"); 
                                if (nextChar == '*') {
                                    seenStar = true; 
                                    continue; 
                                }
                                if (seenStar && nextChar == '/') 
                                    break;
     
                                seenStar = false; 
                            }
                            // Steps past the closing '/' before looking for more whitespace or
                            // comments.
                            readNextChar(); 
                            break; 
						default:
							// return the '/' ....
							return new Tokens.OperatorToken("/", tokenLineNumber, tokenColumnNumber);
					}
				} else {
					// no whitespace, no comment ... a valid character?
					break;
				}
			}
			// rember these...
			tokenLineNumber = nextCharLineNumber;
			tokenColumnNumber = nextCharColumnNumber;

			if (nextChar == -1) 
				return new Tokens.EOFToken(tokenLineNumber, tokenColumnNumber);

			// Digits and ':' may follow the first letter or '_', so "gmd:title" is one QNameToken.
			if (Syntax.IsIdentifierStart((char) nextChar)) {

				StringBuilder sb = new StringBuilder();
				sb.Append((char) nextChar);
				while (true) {
					readNextChar();
					if (nextChar == -1 || !Syntax.IsIdentifierPart((char) nextChar)) break;
					sb.Append((char) nextChar);
				}
				string id = sb.ToString();
				return new Tokens.QNameToken(id, tokenLineNumber, tokenColumnNumber);
			}

			if (Char.IsDigit((char)nextChar)) {
				return ScanNumericLiteral(0);
			} 
			// A '.' followed by a digit starts a number with no leading digits: ".5" is scanned
			// from state 2 with "0." already in the buffer, giving "0.5". Otherwise the '.',
			// already consumed, is an operator.
			if (nextChar == '.') {
				readNextChar();
				if (Char.IsDigit((char) nextChar))
					return ScanNumericLiteral(2);
				return new Tokens.OperatorToken(".", tokenLineNumber, tokenColumnNumber);
			}
			if (34 == nextChar || 39 == nextChar) {  // char 34 = \", char 39 = \' 
				// Either quote may enclose the text, and the other kind may appear inside it
				// unchanged, as in 'a "b" c'.
				int enclosingQuote = nextChar; 
				StringBuilder sb = new StringBuilder(""); 
				readNextChar();
				if (nextChar == -1) 
					throw new ScanException("EOF in string literal");
				// Reaching end of input inside this loop makes UnescapeCharacterLiteral throw with
				// a location, while a line break throws without one.
				while (nextChar != enclosingQuote) {
					if ((nextChar == '\r') || (nextChar == '\n')) 
						throw new ScanException("Line break in string literal");
					sb.Append(UnescapeCharacterLiteral()); 
				}

				// Consumes the closing quote so it is not read as the start of the next token.
				readNextChar();
				return new Tokens.LiteralStringToken(sb.ToString(), tokenLineNumber, tokenColumnNumber);
			}
	
			// may be a URI (continiues since we can't say before...)
			if (nextChar == '<') {
				// Stays false until the first character after '<' is taken into the URI; only that
				// first character is checked for whitespace or an operator.
				bool hadNonWhitespace = false; 
				StringBuilder sb = new StringBuilder();
				while (true) {
					readNextChar(); 
					if (!hadNonWhitespace && Char.IsWhiteSpace((char) nextChar)) 
						// not URI but actually a op token... let's swallow the rest... 
						return new Tokens.OperatorToken("<", tokenLineNumber, tokenColumnNumber);
					// Second character is an operator character, so the longest listed operator
					// starting with "<" is scanned instead, e.g. "<--"; where "<" and that character
					// form none, "<" is a token of its own, e.g. in "<=".
					if (!hadNonWhitespace && isOperator(nextChar)) 
						return scanOperators("<" + (char) nextChar) ?? new Tokens.OperatorToken("<", tokenLineNumber, tokenColumnNumber); 
					// '>' is itself an operator character, so "<>" is caught by the check above
					// and gives "<" then ">", never an empty URI.
					if (nextChar == '>') {
						// EOURI
						readNextChar(); 
						break;
					}
					// Input ending before '>' still yields a URI of the characters collected,
					// which is "" if '<' was the last character.
					if (nextChar == -1)
						// empty URI? 
						break; 
					// Whitespace after the first character belongs to the URI, so "<a b>" gives "a
					// b".
					hadNonWhitespace = true; 
					sb.Append((char) nextChar); 
				}
				string uri = sb.ToString(); 
				if (TRACE) Console.WriteLine("Found URI: " + uri); 
				return new Tokens.URIToken(uri, tokenLineNumber, tokenColumnNumber); 

			} 

			// Any remaining character must start a listed operator; "-->" grows from "-" to "--"
			// to "-->".
			Tokens.Token t = scanOperators(null);
			if (t != null) 
				return t; 
				
			// Reached for characters that no rule covers, such as '#' or '@'.
			throw new ScanException("Invalid character input \"" + (char) nextChar + "\" (character code " + nextChar + ")"); 
		}

        /// <summary>
        /// True when the single character is itself a listed operator.
        /// </summary>
        private bool isOperator(int ch) 
        {
            return OPERATORS.ContainsKey(new String((char) ch, 1)); 
        }
		/// <summary>
		/// Longest-match operator scan. A non-empty leading must end with the still unconsumed
		/// nextChar, as the URI branch passes "&lt;" plus nextChar; without it, the match starts
		/// from nextChar alone. Each loop step consumes the character already matched and tries
		/// appending the next; on failure that character stays in nextChar for the next token.
		/// Returns null without consuming anything when the start is not listed.
		/// </summary>
		private Tokens.Token scanOperators(string leading) 
        {
            string curOp = (leading != null && 0 < leading.Length) ? leading : new String((char) nextChar, 1); 
            if (OPERATORS.ContainsKey(curOp))
            {
                while (true)
                {
                    readNextChar();
                    string newOp = curOp + new String((char) nextChar, 1);
                    if (!(OPERATORS.ContainsKey(newOp)))
                        break;
                    curOp = newOp;
                }
                return new Tokens.OperatorToken(curOp, tokenLineNumber, tokenColumnNumber);
            }
            return null;
		}

		/// <summary>
		/// Returns the current character unchanged and consumes it, so a backslash is copied like
		/// any other character. The exception location uses Filename, which is null unless set.
		/// </summary>
		private char UnescapeCharacterLiteral() {
     
   		  if (nextChar == -1)
              throw new ScanException("EOF in character literal", new Location(optionalFileName, tokenLineNumber, tokenColumnNumber)); 
   		  char ch = (char) nextChar; 
   		  readNextChar(); 
   		  return ch; 
		}

		/// <summary>
		/// All four helpers build the same LiteralNumberToken from the text, so a suffix such as L,
		/// F or D only decides which helper runs and is not kept: "12L" and "12" give the same
		/// token.
		/// </summary>
		private Tokens.LiteralNumberToken StringToFloatLiteralToken(string s) {
			return new Tokens.LiteralNumberToken(s, tokenLineNumber, tokenColumnNumber);
		}
		private Tokens.LiteralNumberToken StringToLongLiteralToken(string s) { 
			return new Tokens.LiteralNumberToken(s, tokenLineNumber, tokenColumnNumber);
		}
		private Tokens.LiteralNumberToken StringToIntegerLiteralToken(string s) { 
			return new Tokens.LiteralNumberToken(s, tokenLineNumber, tokenColumnNumber);
		}
		private Tokens.LiteralNumberToken StringToDoubleLiteralToken(string s) {
			return new Tokens.LiteralNumberToken(s, tokenLineNumber, tokenColumnNumber);
		}
		/// <summary>
		/// State machine over the number's characters; initialState is 0 when nextChar is the first
		/// digit and 2 after ".digit". States: 0 start, 1 digits before '.', 2 after '.', 3 right
		/// after E, 4 after an exponent sign, 5 exponent digits, 6 after a leading zero, 7
		/// following digits, 8 right after 0x, 9 hex digits. Each return leaves nextChar on the
		/// first character outside the number. For "1.5e-3f", the states run 1, 2, 3, 4, 5, 'f' is
		/// consumed, and the text is "1.5E-3".
		/// </summary>
		private Tokens.Token ScanNumericLiteral(int initialState) {
			StringBuilder sb = (initialState == 2) ? new StringBuilder("0.") : new StringBuilder();
			int state = initialState;
			while (true) {
				switch (state) {
					case 0: /* STARTED */
						// The leading zero is not appended; state 6 decides whether it stands
						// alone or starts a fraction, an exponent or a prefix.
						if (nextChar == '0') { 
							state = 6; /* MORE_ZEROES */
							readNextChar();
						}
						else { 
							sb.Append((char) nextChar);
							readNextChar();
							state = 1; /* PRE_DECIMAL */
						}
						break;
					case 2: { /* FIRST_AFTER_DECIMAL */
							if (Char.IsDigit((char) nextChar)) {
								sb.Append((char) nextChar);
								readNextChar();
							}
							else if (nextChar == 'e' || nextChar == 'E') {
								sb.Append('E');
								readNextChar();
								state = 3; /* EXPONENT */
							}
							else if (nextChar == 'f' || nextChar == 'F') { 
								readNextChar();
								return StringToFloatLiteralToken(sb.ToString());
							}
							else if (nextChar == 'd' || nextChar == 'D') {
								readNextChar();
								return StringToDoubleLiteralToken(sb.ToString());
							}
							else {
								// A trailing '.' is allowed: "1." ends here with the text "1.".
								return StringToDoubleLiteralToken(sb.ToString());
							}
							break;
						}
					case 1: { /* PRE_DECIMAL */
							if (Char.IsDigit((char) nextChar)) {
								sb.Append((char) nextChar);
								readNextChar();
							}
							else if (nextChar == 'l' || nextChar == 'L') {
								readNextChar();
								return StringToLongLiteralToken(sb.ToString());
							}
							else if (nextChar == 'f' || nextChar == 'F') {
								readNextChar();
								return StringToFloatLiteralToken(sb.ToString());
							}
							else if (nextChar == 'd' || nextChar == 'D') {
								readNextChar();
								return StringToDoubleLiteralToken(sb.ToString());
							}
							else if (nextChar == '.') {
								sb.Append('.');
								readNextChar();
								state = 2; /* FIRST_AFTER_DECIMAL */
							}
							else if (nextChar == 'E' || nextChar == 'e') {
								sb.Append('E');
								readNextChar();
								state = 3; /* EXPONENT */
							}
							else {
								return StringToIntegerLiteralToken(sb.ToString());
							}
							break;
						}
					case 3: { /* EXPONENT */
							if (Char.IsDigit((char) nextChar)) {
								sb.Append((char) nextChar);
								readNextChar();
								state = 5; /* POST_EXPONENT */
							}
							else if (nextChar == '-' || nextChar == '+') {
								sb.Append((char) nextChar);
								readNextChar();
								state = 4; /* STARTED_EXPONENT */
							}
							else {
								// E must be followed by a digit or a sign, so "1e" or "1ex" fails
								// here.
								throw new ScanException("Exponent missing after \"E\"");
							}
							break;
						}
					case 4: { /* STARTED_EXPONENT */
							if (Char.IsDigit((char) nextChar)) {
								sb.Append((char) nextChar);
								readNextChar();
								state = 5; /* POST_EXPONENT */
							}
							else {
								throw new ScanException("Exponent missing after \"E\" and sign");
							}
							break;
						}
					case 5: { /* POST_EXPONENT */
							if (Char.IsDigit((char) nextChar)) {
								sb.Append((char) nextChar);
								readNextChar();
							}
							else if (nextChar == 'f' || nextChar == 'F') {
								readNextChar();
								return StringToFloatLiteralToken(sb.ToString());
							}
							else if (nextChar == 'd' || nextChar == 'D') {
								readNextChar();
								return StringToDoubleLiteralToken(sb.ToString());
							}
							else {
								return StringToDoubleLiteralToken(sb.ToString());
							}
							break;
						}
					case 6: { /* MORE_ZEROES */
							// After a leading zero only the digits 0 to 7 continue the number, and
							// the zero is dropped: "017" gives "17", while "08" gives "0" and
							// leaves '8' to start the next token.
							if ("01234567".IndexOf((char) nextChar) != -1){ 
								sb.Append((char) nextChar);
								readNextChar();
								state = 7; /*ZERO_GOTTEN */
							}
							else if (nextChar == 'l' || nextChar == 'L') {
								readNextChar();
								return StringToLongLiteralToken("0");
							}
							else if (nextChar == 'f' || nextChar == 'F') {
								readNextChar();
								return StringToFloatLiteralToken("0");
							}
							else if (nextChar == 'd' || nextChar == 'D') {
								readNextChar();
								return StringToDoubleLiteralToken("0");
							}
							else if (nextChar == '.') {
								sb.Append("0.");
								readNextChar();
								state = 2; /* FIRST_AFTER_DECIMAL */
							}
							else if (nextChar == 'E' || nextChar == 'e') {
								sb.Append("0E");
								readNextChar();
								state = 3; /* EXPONENT */
							}
							else if (nextChar == 'x' || nextChar == 'X') {
								// The digits after "0x" are given in decimal, so "0x1F" yields the
								// text "31".
								readNextChar(); 
								state = 8; /* HEX_GOTTEN */
							}
							else {
								return StringToIntegerLiteralToken("0");
							}
							break;
						}
					case 7: { /* ZERO_GOTTEN */
							// No '.' or E is taken here, so "017.5" yields "17" and then, from the
							// ".digit" rule, "0.5".
							if ("01234567".IndexOf((char) nextChar) != -1){ 
								sb.Append((char) nextChar);
								readNextChar();
							}
							else if (nextChar == 'l' || nextChar == 'L') {
								readNextChar();
								return StringToLongLiteralToken(sb.ToString());
							}
							else {
								return StringToIntegerLiteralToken(sb.ToString());
							}
							break;
						}
					case 8: { /* HEX_GOTTEN */
							// At least one hex digit must follow "0x".
							if ("0123456789abcdefABCDEF".IndexOf((char) nextChar) != -1) {
								sb.Append((char) nextChar);
								readNextChar();
								state = 9; /* SECOND_HEX_GOTTEN */
							}
							else {
								throw new ScanException("Hex digit expected after \"0x\"");
							}
							break;
						}
					case 9: { /* SECOND_HEX_GOTTEN */
							if ("0123456789abcdefABCDEF".IndexOf((char) nextChar) != -1) {
								sb.Append((char) nextChar);
								readNextChar();
							}
							else if (nextChar == 'l' || nextChar == 'L') {
								readNextChar();
								// The hex text is converted to a decimal string; Convert.ToInt64
								// throws OverflowException for more than 16 hex digits, and 16
								// digits with the top bit set give a negative value.
								return StringToLongLiteralToken(Convert.ToInt64(sb.ToString(), 16).ToString());
							}
							else {
								return StringToIntegerLiteralToken(Convert.ToInt64(sb.ToString(), 16).ToString());
							}
							break;
						}
				}
			}
		}

		/// <summary>
		/// Counts the spaces before the token most recently scanned; with two tokens of lookahead,
		/// that is usually the token after the one Peek shows, not the one Read just returned.
		/// </summary>
		public int Whitespace {
			get {
				return lastWhitespace.Length;
			}
		}

		private TextReader reader;
		/// <summary>
		/// Only used for the location of the EOF-in-literal error, since tokens are built without a
		/// file name; an error in the first two tokens is raised by the constructor before Filename
		/// can be set.
		/// </summary>
		private string optionalFileName;
		public string Filename 
		{ 
			set { optionalFileName = value; } 
			get { return optionalFileName; } 
		}

		/// <summary>
		/// Scanner error whose location is optional; only the EOF-in-literal error above passes
		/// one.
		/// </summary>
		public class ScanException : System.ApplicationException
		{
			public ScanException(string message, Location optionalLocation) : base(message)
			{
				this.optionalLocation = optionalLocation; 
			}
			public ScanException(string message) : base(message)
			{ 
				
			}
			public ScanException(string message, System.Exception cause, Location optionalLocation) : base(message, cause)
			{
				this.optionalLocation = optionalLocation; 
			}
			public ScanException(System.Exception cause, Location optionalLocation) : base("", cause)
			{
				this.optionalLocation = optionalLocation; 
			}
			/// <summary>
			/// When a location is present, its text and ": " are prefixed to the message.
			/// </summary>
			public override String Message
			{
				get
				{
					if (optionalLocation != null)
						return optionalLocation.ToString() + ": " + base.Message;
					else
						return base.Message; 
				}
			}
			private Location optionalLocation;
			public Location Location
			{
				get { return optionalLocation; }
			}
		}
    }
}
