using System.IO;
using ESRI.ArcGIS.MetadataTranslator;
using ESRI.ArcGIS.MetadataTranslator.Model;
using ESRI.ArcGIS.MetadataTranslator.Parser;
using Xunit;

// LogFactory's level and writers are process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Parses clauses as a caller does: one MetaParser a clause, with the prefixes declared on its
/// namespace support.
/// </summary>
public static class Clauses
{
    public const string NS = "http://example.org/test/";

    public static IExpression Parse(string clause)
    {
        return Parser(clause).ParseExpression();
    }

    public static MetaParser Parser(string clause)
    {
        MetaParser parser = new MetaParser(new Scanner(clause));
        parser.NamespaceSupport.DeclarePrefix("v", Namespaces.NS_VAR);
        parser.NamespaceSupport.DeclarePrefix("s", Namespaces.NS_SCHEMA);
        parser.NamespaceSupport.DeclarePrefix("ctrl", Namespaces.NS_CONTROL);
        parser.NamespaceSupport.DeclarePrefix("e", NS);
        parser.NamespaceSupport.DeclarePrefix("gmx", "http://www.isotc211.org/2005/gmx");
        return parser;
    }

    public static IModel Model(params string[] clauses)
    {
        IModel model = new ModelFactory().CreateModel();
        foreach (string clause in clauses)
        {
            model.Assert(Parse(clause));
        }
        return model;
    }

    /// <summary>
    /// Solves a query, parsed as a disjunction as template match clauses are; null when it
    /// fails, else its solutions.
    /// </summary>
    public static Solutions Query(ISolver model, string query)
    {
        Solutions sols = Solutions.Create();
        return model.Eval(Parser(query).ParseDisjunction(), sols) ? sols : null;
    }

    /// <summary>
    /// The text of a variable's binding in each solution, in order.
    /// </summary>
    public static string[] Values(Solutions sols, string variable)
    {
        string[] values = new string[sols.Count];
        for (int i = 0; i < sols.Count; i++)
        {
            values[i] = ESRI.ArcGIS.MetadataTranslator.BuiltIns.IsLiteralPredicate.CoerceLiteral(sols[i][variable]);
        }
        return values;
    }
}

/// <summary>
/// One writer added to LogFactory for all the tests, since writers cannot be taken away.
/// </summary>
public static class LogCapture
{
    private static readonly StringWriter Written = Configure();

    private static StringWriter Configure()
    {
        StringWriter writer = new StringWriter();
        LogFactory.ConfigureAppender(writer);
        return writer;
    }

    /// <summary>
    /// What was written since the last call.
    /// </summary>
    public static string Take()
    {
        string text = Written.ToString();
        Written.GetStringBuilder().Clear();
        return text;
    }
}
