using System;
using System.Collections;
using ESRI.ArcGIS.MetadataTranslator.Model;
using static ESRI.ArcGIS.MetadataTranslator.Parser.Tokens;
using Util = ESRI.ArcGIS.MetadataTranslator.Util;

namespace ESRI.ArcGIS.MetadataTranslator.Parser
{
    /// <summary>
    /// A simple Recursive-Descent parser for N3 based on the published
    /// EBNF.
    /// </summary>
    public class MetaParser
    {
        private ILog log = LogFactory.CreateLog("MetaParser");
        private const bool TRACE = false;

        private Scanner scanner;
        private Util.INamespaceSupport nsSupport;

        private TermFactory factory = new TermFactory();
        private IPredicate[] PREDICATE_LIST = new IPredicate[0];

        /// <summary>
        /// A Scanner must be provided that encapsulates the Model and delivers
        /// recognized tokens.
        /// </summary>
        /// <param name="scanner"></param>
        public MetaParser(Scanner scanner)
        {
            this.scanner = scanner;

            // A fresh namespace context is pushed once here so that prefix declarations have a
            // scope to live in before any parsing starts.
            nsSupport = new Util.SAXNamespaceSupport();
            nsSupport.PushContext();
        }

        public MetaParser(Scanner scanner, Util.INamespaceSupport ns)
        {
            this.scanner = scanner;
            nsSupport = ns;
            // The supplied support gets the same initial context push, so a null argument throws
            // here rather than later during parsing.
            ns.PushContext();
        }


        #region Parser methods mostly pulled from N3 EBNF ...

        /// <summary>
        /// Parse a literal.
        /// </summary>
        /// <returns>the ILiteral parsed.</returns>
        public ILiteralTerm ParseLiteral()
        {
            if (log.IsTraceEnabled) { log.Trace("ParseLiteral()"); }

            Token token = scanner.Read();

            if (!token.IsLiteral())
            {
                this.ThrowParseException("Literal expected");
            }

            // The exception thrown above stops execution, so this point is reached only with a
            // literal token.
            ILiteralTerm literal = factory.CreateLiteral(token.LiteralValue);

            if (literal is ILocatable)
            {
                ((ILocatable)literal).Location = token.Location;
            }

            return literal;
        }

        public INumberTerm ParseNumericLiteral()
        {
            if (log.IsTraceEnabled) { log.Trace("ParseNumericLiteral()"); }

            Token token = scanner.Read();

            // Numeric literals are checked separately from plain literals; ParseAtom tests for
            // numbers first so that a number is never taken as a plain literal.
            if (!token.IsNumericLiteral())
            {
                this.ThrowParseException("Literal expected");
            }

            INumberTerm number = factory.CreateNumber(token.LiteralValue);

            if (number is ILocatable)
            {
                ((ILocatable)number).Location = token.Location;
            }

            return number;
        }

        /// <summary>
        /// Parse an identifier, (URI or QName).
        /// </summary>
        /// <returns>The ITerm resulting from parsing the identifier</returns>
        public ITerm ParseIdentifier()
        {
            if (log.IsTraceEnabled) { log.Trace("ParseIdentifier()"); }

            Token token = scanner.Read();

            if (!token.IsIdentifier())
            {
                this.ThrowParseException("URI or QName expected");
            }

            ITerm result = null;

            // A full URI token becomes a URI term directly, while anything else goes through
            // prefix resolution, which may instead yield a variable.
            if (token is URIToken)
            {
                result = factory.CreateURI(token.Identifier);
            }
            else
            {
                result = this.parseQName(token.Identifier, false);
            }

            // set the Location into the Term if it is a Locatable.
            if (result != null)
            {
                ((ILocatable)result).Location = token.Location;
            }        

            return result;
        }

        /// <summary>Parse an atom.</summary>
        /// <returns>The ITerm resulting from parsing the atom.</returns>
        public ITerm ParseAtom()
        {
            if (log.IsTraceEnabled) { log.Trace("ParseAtom()"); }

            ITerm result = null;
            Location loc = scanner.Peek().Location;

            // The order of these tests matters because a numeric literal may also satisfy the
            // plain literal test.
            if (scanner.Peek().IsNumericLiteral())
            {
                result = ParseNumericLiteral();
            }
            else if (scanner.Peek().IsLiteral())
            {
                result = ParseLiteral();
            }
            else if (scanner.Peek().IsIdentifier())
            {
                result = ParseIdentifier();
            }
            else if (scanner.Peek().IsEOF)
            {
                // End of input yields a null atom instead of an error, so callers must be prepared
                // to handle null terms.
                result = null;
            }
            else
            {
                this.ThrowParseException("Literal, Number, URI or QName expected, found: " + scanner.Peek());
            }

            // The atom takes the location of its own token, read before it was consumed.
            if (result != null)
            {
                ((ILocatable)result).Location = loc;
            }

            return result;
        }


        /// <summary>Parse a QName and return a Term. </summary>
        /// <returns>The Term resulting from parsing the QName.</returns>
        public ITerm ParseQName()
        {
            if (log.IsTraceEnabled)
            {
                log.Trace("ParseQName()");
            }

            // it cannot be an IQName with no prefix, but it may 1 with no localname.
            Token token = scanner.Read();

            // Any identifier is accepted here, including a full URI, and its text is still passed
            // through prefix resolution.
            if (!token.IsIdentifier())
            {
                this.ThrowParseException("QName expected");
            }
            
            ITerm qNameTerm = parseQName( token.Identifier, false );


            // set the Location into the Term.
            if (qNameTerm != null)
            {
                ((ILocatable)qNameTerm).Location = token.Location;
            }

            return qNameTerm;
        }

        /// <summary>
        /// Parse a TermList , returning the list array of Terms.
        ///
        /// </b>NOTE:</b> This rule is part of N3 EBNF, but is now being used in other Rules.
        /// </summary>
        /// <returns>the array of ITerms parsed.</returns>
        public ITerm[] ParseTermList()
        {
            if (log.IsTraceEnabled)
            {
                log.Trace("ParseTermList()");
            }

            ArrayList list = new ArrayList();
            ITerm[] result;

            while (true)
            {
                ITerm term = ParseTerm();

                if (log.IsTraceEnabled) log.Trace("... adding " + term);

                list.Add(term);

                // End of input ends the list without a terminator, so a trailing list needs no
                // closing token.
                if (scanner.Peek().IsEOF)
                {
                    break;
                }

                if (scanner.Peek().IsOperator(","))
                {
                    scanner.Read();
                    continue;
                }

                // These operators are left unread so that the enclosing disjunction, unification
                // or rule parser can consume them.
                if (scanner.Peek().IsOperator(";") ||
                    scanner.Peek().IsOperator("=") ||
                    scanner.Peek().IsOperator("<--") ||
                    scanner.Peek().IsOperator("-->")
                   )
                {
                    break;
                }

                this.ThrowParseException("Expected a comma separated list of Terms, found: " + scanner.Peek());
            }

            result = new ITerm[list.Count];

            for (int i = 0; i < list.Count; i++)
            {
                result[i] = (ITerm)list[i];
            }

            return result;
        }

        /// <summary>
        /// Parse an "outer terms list" as defined in the N3 EBNF as:
        /// <pre>
        /// outerTermList ::= ( term '.' | term ',' { term | '.' term '}'.
        /// </pre>
        ///
        /// Loop unrolled. Parses the list and returns an IList containing
        /// the Terms parsed.
        /// </summary>
        /// <param name="endChar">the character to use as the EOF in place of the '.' which is not used for this type of processing.</param>
        /// <returns>the list of ITerns contained therein. </returns>
        public IList ParseOuterTermList(String endChar)
        {
            if (log.IsTraceEnabled)
            {
                log.Trace("ParseOuterTermList()");
            }

            IList list = new ArrayList();
            ITerm term;

            while (true)
            {
                term = ParseTerm();

                list.Add(term);

                // The closing token is consumed here, so callers continue after it. With a null
                // endChar the loop can only stop by throwing.
                if (endChar != null && scanner.Peek().IsOperator(endChar))
                {
                    scanner.Read();
                    break;
                }

                if (scanner.Peek().IsOperator(","))
                {
                    scanner.Read();
                    continue;
                }

                // An empty container such as "{}" fails here, because the loop always parses a
                // term first and an end token is not a term.
                this.ThrowParseException("'" + endChar + "' or ',' expected, found: " + scanner.Peek());
            } //End While.

            return list;
        }

        /// <summary>
        /// Parse a Tuple. If empty, this is the empty tuple (nil) name
        /// a anonymous class in the BNF. Tuples are heterogeneous containers.
        /// </summary>
        /// <returns>an instance of a ITuple.</returns>
        public ITuple ParseTuple()
        {
            if (log.IsTraceEnabled)
            {
                log.Trace("ParseTuple()");
            }

            // The location is captured before the brace is consumed so that the tuple reports
            // where its opening brace appears.
            Location loc = scanner.Peek().Location;

            if (!scanner.Peek().IsOperator("{"))
            {
                this.ThrowParseException("Expecting '{', beginning of a tuple, found: " + scanner.Peek());
            }

            scanner.Read(); // skip the "{"

            IList list = ParseOuterTermList("}");

            ITuple tuple = factory.CreateTuple(list);

            if (tuple is ILocatable)
            {
                ((ILocatable)tuple).Location = loc;
            }

            return tuple;
        }

        /// <summary>
        /// Parse a List. This is a homogeneous collection unlike the Tuple.
        /// </summary>
        /// <returns>the populated Term representing the list.</returns>
        public ITermList ParseList()
        {
            if (log.IsTraceEnabled)
            {
                log.Trace("ParseList()");
            }

            Location loc = scanner.Peek().Location;

            if ((!scanner.Peek().IsOperator("[")))
            {
                this.ThrowParseException("Expecting '[', beginning of a list, found: " + scanner.Peek());
            }
            scanner.Read(); // Skip the "["

            IList list = ParseOuterTermList("]");

            ITermList termList = factory.CreateList(list);

            if (termList is ILocatable)
            {
                ((ILocatable)termList).Location = loc;
            }

            return termList;
        }

        /// <summary>
        /// Parse a Term.
        /// </summary>
        /// <returns>the Term that was parsed.</returns>
        public ITerm ParseTerm()
        {
            // Unification binds only one level deep: "a = b = c" builds unify(a, b) and leaves the
            // second "=" to the caller.
            ITerm term = this._ParseTerm();

            // Look-ahead for an "=" (unification).
            if (scanner.Peek().IsOperator("="))
            {
                scanner.Read(); // read the '='.

                // get the next term, it may be a tuple for example.
                ITerm arg2 = _ParseTerm();

                // create a struct with unify.
                IQNameTerm pred = factory.CreateQName(Namespaces.NS_SCHEMA, "unify");
                // The unify predicate is an ordinary struct in this fixed schema namespace, so
                // rule evaluation matches it by that namespace URI.
                IStruct struc = factory.CreateStruct(pred, term, arg2);
                return struc;
            }

            return term;
        }

        /// <summary>
        /// Parse a Term.
        /// </summary>
        /// <returns>the Term that was parsed.</returns>
        public ITerm _ParseTerm()
        {
            if (log.IsTraceEnabled)
            {
                log.Trace("ParseTerm()");
            }

            // The location is taken before any token is read, so tags, structs and atoms report
            // the position where they start.
            Location loc = scanner.Peek().Location;

            // Tests for term in BNF order.

            // Term "{" is a Tuple.
            if (scanner.Peek().IsOperator("{"))
            {
                return this.ParseTuple();
            }

            // Term "[" is a List.
            if (scanner.Peek().IsOperator("["))
            {
                return this.ParseList();
            }

            // start XML element.
            if (scanner.Peek().IsOperator("<"))
            {
                scanner.Read();

                // A tag is recognised only when no whitespace follows "<"; with whitespace the "<"
                // is consumed and null is returned, so "< a" drops the name.
                if (scanner.Whitespace == 0)
                {
                    if (log.IsTraceEnabled)
                    {
                        log.Trace("TAG");
                    }

                    ITerm term = ParseQName();

                    // Variables resolve from the var namespace and are not ground, so a tag cannot
                    // have a variable as its name.
                    if (term.IsGround)
                    {
                        // don't need the loc here, done coming up.
                        term = factory.CreateXmlElement((IQNameTerm)term, true);

                        // set the Location into the Term.
                        if (term is ILocatable)
                        {
                            ((ILocatable)term).Location = loc;
                        }

                        return term;
                    }
                    else
                    {
                        this.ThrowParseException("Can't create an XML Element out of a variable QName term, found: " + term);
                    }
                }

                // This is also reached after the exception path, but only the whitespace case
                // really gets here.
                return null;
            }

            // end XML element.
            if (scanner.Peek().IsOperator("</"))
            {
                scanner.Read();

                // An end tag likewise requires the name to follow "</" directly.
                if (scanner.Whitespace == 0)
                {
                    ITerm term = ParseQName();

                    if (term.IsGround)
                    {
                        // don't need the loc here, done coming up.
                        term = factory.CreateXmlElement((IQNameTerm)term, false);

                        // set the Location into the Term.
                        if (term is ILocatable)
                        {
                            ((ILocatable)term).Location = loc;
                        }

                        return term;
                    }
                    else
                    {
                        this.ThrowParseException("Can't create an XML Element out of a variable QName term, found: " + term);
                    }
                }

                return null;
            }

            ITerm atomTerm = ParseAtom();

            if (log.IsTraceEnabled) { log.Trace("...found " + atomTerm); }

            // look-ahead and see if this atom is a Struct name, and then make
            // it into such via this if it's a '('
            if (scanner.Peek().IsOperator("("))
            {
                // An atom followed by "(" becomes a struct whose functor is the atom; a non-QName
                // atom such as a literal makes the cast below throw.
                scanner.Read(); // Read the '('.

                IList args = ParseOuterTermList(")");

                // The list parser always returns at least one term, so this check acts as a guard
                // only.
                if (args.Count == 0)
                {
                    this.ThrowParseException("Expected 1 or more argument in predicate.");
                }

                // create a structure with the args.
                ITerm term = factory.CreateStruct((IQNameTerm)atomTerm, args);

                // don't need the loc here, done coming up.
                if (term is ILocatable)
                {
                    ((ILocatable)term).Location = loc;
                }

                return term;
            }

            // don't need the loc here, done coming up.
            if (atomTerm is ILocatable)
            {
                ((ILocatable)atomTerm).Location = loc;
            }

            return atomTerm;
        }


        /// <summary>
        /// Parse a Conjunction.
        ///
        /// <p/>Will not process an unnamed XML ELement in contrast to ParseExpression.
        /// </summary>
        /// <returns>the IConjuction parsed.</returns>
        public IConjunction ParseConjunction()
        {
            // An empty conjunction is never produced because the term list always holds at least
            // one term.
            return factory.CreateConjunction(this.ParseTermList());
        }

        /// <summary>
        /// Parse a Disjunction.
        /// </summary>
        /// <returns>Term representing the Disjunction parsed, it can be multiple Terms.</returns>
        public IDisjunction ParseDisjunction()
        {
            Location loc = scanner.Peek().Location;

            if (log.IsTraceEnabled)
            {
                log.Trace("ParseDisjunction()");
            }

            ArrayList list = new ArrayList();

            while (true)
            {
                IConjunction term = ParseConjunction();
                list.Add(term);

                // The separator ';' is followed by another conjunction; only end of input closes a
                // disjunction, so a rule body must run to the end of input.
                if (scanner.Peek().IsOperator(";"))
                {
                    scanner.Read();
                    continue;
                }

                if (scanner.Peek().IsEOF)
                {
                    break;
                }

                this.ThrowParseException("Expected ';' or ','. Found: " + scanner.Peek());
            }

            IPredicate[] terms = new IPredicate[list.Count];

            for (int i = 0; i < list.Count; i++)
            {
                // Each conjunction is stored as an IPredicate, which is the element type the
                // factory expects.
                terms[i] = (IConjunction)list[i];
            }

            // don't need the loc here, done coming up.
            return factory.CreateDisjunction(terms);
        }




        /// <summary>
        /// Parse an Expression.
        /// </summary>
        /// <returns>the IExpression instance created.</returns>
        public IExpression ParseExpression()
        {
            Location loc = scanner.Peek().Location;

            // Tests for term in BNF order.

            // Term "{" is a Tuple.
            if (scanner.Peek().IsOperator("{"))
            {
                // Containers and tags start with a token the term list cannot handle as a plain
                // expression, so they are parsed as a single term and nothing is read after them.
                return this.ParseTerm();
            }

            // Term "[" is a List.
            if (scanner.Peek().IsOperator("["))
            {
                return this.ParseTerm();
            }

            // start XML element.
            if (scanner.Peek().IsOperator("<"))
            {
                return this.ParseTerm();
            }

            // end XML element.
            if (scanner.Peek().IsOperator("</"))
            {
                return this.ParseTerm();
            }

            ITerm[] terms = this.ParseTermList();

            if (scanner.Peek().IsOperator("="))
            {
                scanner.Read();

                // The message refers to the side before the "=", which must be exactly one term;
                // for example "a, b = c" is rejected.
                if (1 != terms.Length)
                {
                    throw new ParseException("RHS of unification expression must have one term", loc);
                }

                ITerm arg1 = terms[0];
                ITerm arg2 = ParseTerm();

                IQNameTerm pred = factory.CreateQName(Namespaces.NS_SCHEMA, "unify");
                IStruct struc = factory.CreateStruct(pred, arg1, arg2);
                return struc;
            }

            // In a rule the first term is the head, e.g. "h, p1, p2 --> body" gives head h, extra
            // predicates p1 and p2, and the disjunction as the body.
            if ((scanner.Peek().IsOperator("<--")) || (scanner.Peek().IsOperator("-->")))
            {
                // true if -->
                bool isForward = scanner.Peek().IsOperator("-->");

                scanner.Read();

                IDisjunction dterm = this.ParseDisjunction();

                if (terms.Length == 1)
                {
                    return factory.CreateRule(terms[0], dterm, isForward);
                }
                else if (terms.Length > 1)
                {
                    // Terms after the first become additional predicates, so the array holds one
                    // fewer element than the term list.
                    IPredicate[] pl = new IPredicate[terms.Length - 1];

                    for (int i = 1; i < terms.Length; i++)
                    {
                        pl[i - 1] = terms[i];
                    }

                    return factory.CreateRule(terms[0], pl, dterm, isForward);
                }

                return null;
            }

            // there are no predicates and this in implicitly true.
            if (terms.Length == 1)
            {
                return terms[0];
            }
            else if (terms.Length > 1)
            {
                return factory.CreateConjunction(terms);
            }

            return null;
        }
        #endregion Parser methods ...




        // NamespaceSupport Access and Control Methods.

        /// <summary>
        /// Setup the namespace support for this parser. If one is not
        /// passed in, then the default of SAXNamaspaceSupport is used.
        ///
        /// Set or Get the namespace support to use.
        /// </summary>
        public Util.INamespaceSupport NamespaceSupport
        {
            get { return nsSupport; }
            set { nsSupport = value; }
        }


        // private helper methods ...


        /// <summary>
        /// Trigger a parse exception and stop parsing.
        /// </summary>
        /// <param name="message"></param>
        private void ThrowParseException(String message)
        {
            throw new ParseException(message, scanner.Peek().Location);
        }

        /// <summary>
        /// Trigger a parse exception caused by an underlying Exception
        /// and stop parsing.
        /// </summary>
        /// <param name="cause"></param>
        private void ThrowParseException(Exception cause)
        {
            throw new MetaParser.ParseException(cause, scanner.Peek().Location);
        }

        private ITerm parseQName(String qname, bool isAttribute)
        {
            string[] name = new string[3];

            // The name array is filled in place; a null result means the prefix or default
            // namespace could not be resolved.
            if (nsSupport.ProcessName(qname, name, isAttribute) != null)
            {
                // Names bound to the var namespace become variables named by their local part
                // rather than QName atoms.
                if (Namespaces.NS_VAR.Equals(name[0]))
                {
                    if (log.IsTraceEnabled)
                    {
                        log.Trace("Creating variable term.");
                    }

                    // a $_ localname is an var. No QNames form the _ case.
                    return factory.CreateVariable(name[1]);
                }
                else
                {
                    if (log.IsTraceEnabled)
                    {
                        log.Trace("Creating qname term. ns='" + name[0] + "' lc='" + name[1] + "' qname='" + qname + "','" + name[2] + "'");
                    }

                    // else create a qname (2 or 3 component) atom.
                    return factory.CreateQName(name[0], name[1], qname);
                }
            }
            else
            {
                // This throws, so the null return below is never reached.
                this.ThrowParseException("Error processing QName '" + qname + "'");
            }

            return null;
        }

        /// <summary>
        /// Raised when the input does not follow the grammar, carrying the
        /// location of the offending token.
        /// </summary>
        public class ParseException : Scanner.ScanException
        {
            public ParseException(string message, Location location)
                : base(message, location)
            {
            }

            public ParseException(Exception cause, Location location)
                : base(cause, location)
            {
            }
        }

    }
}
