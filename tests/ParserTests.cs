/*
 * Covers the clause parser and scanner: the term forms, rules versus implications, error
 * locations, and prefix resolution. Clauses.Parse is used with its prefixes already declared,
 * while one test builds a MetaParser directly with its own namespace support. The namespace tests
 * drive SAXNamespaceSupport's context stack and XmlNamespaceSupport over a loaded element.
 */
using System.Xml;
using ESRI.ArcGIS.MetadataTranslator;
using ESRI.ArcGIS.MetadataTranslator.Model;
using ESRI.ArcGIS.MetadataTranslator.Parser;
using ESRI.ArcGIS.MetadataTranslator.Util;
using Xunit;

public class ParserTests
{
    [Fact]
    public void ParsesEachClauseForm()
    {
        // One argument of each form: QName, double- and single-quoted strings, negative integer,
        // decimal, bracketed URI, named variable and the anonymous v:_.
        IStruct fact = (IStruct)Clauses.Parse("e:parent(e:tom, \"Bob\", 'x', -3, 0.5, <http://x/y>, v:who, v:_)");
        Assert.Equal(Clauses.NS + "parent", fact.Head.URI);
        Assert.Equal(Clauses.NS + "tom", fact[0].AsQName().URI);
        Assert.Equal("Bob", fact[1].AsLiteral().Literal);
        Assert.Equal("x", fact[2].AsLiteral().Literal);
        Assert.Equal(-3, fact[3].AsNumber().ToInt());
        Assert.Equal(0.5, fact[4].AsNumber().ToDouble());
        // A bracketed URI is parsed as a URI term but not as a QName.
        Assert.True(fact[5].IsURI && !fact[5].IsQName);
        Assert.Equal("http://x/y", fact[5].AsURI().URI);
        Assert.Equal("who", fact[6].AsVariable().VariableLabel);
        Assert.True(fact[7].AsVariable().IsAny);

        // ";" binds looser than ",", so the body is a disjunction of two branches whose first
        // branch is a conjunction of two goals.
        IRule rule = (IRule)Clauses.Parse("e:grand(v:x, v:z) <-- e:parent(v:x, v:y), e:parent(v:y, v:z); e:adopted(v:x, v:z)");
        Assert.False(rule.IsImplication);
        IDisjunction body = (IDisjunction)rule.Body;
        Assert.Equal(2, body.Count);
        Assert.Equal(2, ((IConjunction)body[0]).Count);

        // The test expects "-->" to mark an implication whose Head is a struct named e:person,
        // with exactly one entry in Guard.
        IRule implication = (IRule)Clauses.Parse("e:person(v:x), e:adult(v:x) --> e:voter(v:x)");
        Assert.True(implication.IsImplication);
        Assert.Equal("e:person", ((IStruct)implication.Head).Head.ToString());
        Assert.Single(implication.Guard);

        Assert.Equal(2, ((IConjunction)Clauses.Parse("e:a(v:x), e:b(v:x)")).Count);

        // "=" parses to a struct headed by the schema namespace's unify, "{...}" to a tuple and
        // "[...]" to a list.
        IStruct unify = (IStruct)Clauses.Parse("v:x = {1, [e:a, e:b]}");
        Assert.Equal(Namespaces.NS_SCHEMA + "unify", unify.Head.URI);
        ITuple tuple = unify[1].AsTuple();
        Assert.Equal(2, tuple[1].AsList().Count);
    }

    [Fact]
    public void ScannerSkipsCommentsAndKeepsStringsAsTheyStand()
    {
        // Block and line comments are skipped, while "//" inside a quoted string is kept as text.
        IStruct fact = (IStruct)Clauses.Parse("/* note */ e:a(\"it's // here\") // trailing");
        Assert.Equal("it's // here", fact[0].AsLiteral().Literal);
        Assert.Equal(1, fact.Count);
    }

    [Fact]
    public void LessThanBeforeAnUnlistedOperatorIsATokenOfItsOwn()
    {
        // "<=" is not a listed operator, so after the first Read consumes "a" the scanner yields
        // "<" and "=" as separate tokens.
        Scanner scanner = new Scanner("a <= b");
        scanner.Read();
        Assert.True(scanner.Read().IsOperator("<"));
        Assert.True(scanner.Read().IsOperator("="));
        Assert.Equal("b", scanner.Read().Identifier);
    }

    [Fact]
    public void BadClauseRaisesParseExceptionWithItsLineAndColumn()
    {
        MetaParser.ParseException e = Assert.Throws<MetaParser.ParseException>(() => Clauses.Parse("e:a(e:b)\n  e:c"));
        Assert.Equal(1, e.Location.LineNumber);
        Assert.Equal(3, e.Location.ColumnNumber);
        Assert.StartsWith("Line 1, Column 3: ", e.Message);

        Assert.Throws<MetaParser.ParseException>(() => Clauses.Parse("e:a(e:b"));
    }

    [Fact]
    public void NamesResolveThroughTheDeclaredPrefixes()
    {
        // The prefix x is never declared, so resolving x:a raises a parse error that names the
        // QName.
        MetaParser.ParseException e = Assert.Throws<MetaParser.ParseException>(() => Clauses.Parse("x:a(e:b)"));
        Assert.Contains("Error processing QName 'x:a'", e.Message);

        // An unprefixed name takes the default namespace, or none when none is declared.
        Assert.Equal("a", ((IQNameTerm)Clauses.Parse("a")).URI);
        // A parser built directly starts with no default namespace until the empty prefix is
        // declared.
        MetaParser parser = new MetaParser(new Scanner("a"));
        parser.NamespaceSupport.DeclarePrefix("", Clauses.NS);
        Assert.Equal(Clauses.NS + "a", ((IQNameTerm)parser.ParseExpression()).URI);
    }

    [Fact]
    public void InnerContextsShadowOuterPrefixesUntilPopped()
    {
        // ProcessName fills parts with the namespace URI, the local name and the raw name, and
        // returns null when the prefix is undeclared.
        SAXNamespaceSupport ns = new SAXNamespaceSupport();
        Assert.True(ns.DeclarePrefix("p", "http://outer/"));
        ns.PushContext();
        ns.DeclarePrefix("p", "http://inner/");
        string[] parts = new string[3];
        Assert.NotNull(ns.ProcessName("p:name", parts, false));
        Assert.Equal(new[] { "http://inner/", "name", "p:name" }, parts);
        ns.PopContext();
        Assert.Equal("http://outer/", ns.LookUpNamespace("p"));
        Assert.Null(ns.ProcessName("q:name", parts, false));

        // An unprefixed attribute is in no namespace, whatever the default namespace is.
        ns.DeclarePrefix("", "http://default/");
        // Passing true marks the name as an attribute, which gives an empty namespace even with a
        // default namespace declared.
        Assert.Equal("", ns.ProcessName("name", parts, true)[0]);
        XmlDocument doc = new XmlDocument();
        doc.LoadXml("<a xmlns='http://default/'/>");
        // The XmlDocument-backed support reads the element's in-scope declarations and applies the
        // same attribute rule.
        Assert.Equal("", new XmlNamespaceSupport(doc.DocumentElement).ProcessName("name", parts, true)[0]);
    }
}
