/*
 * Builds a model from a codelist catalogue and a rules file, evaluates its rules, checks it
 * against a schema read from a checks file, then writes the XML generated from a template to
 * standard output. The arguments are read in a fixed order: codelists, rules, checks, then the
 * template reference. Load feeds both the rules and the checks in, one parsed clause per line. The
 * generator then uses the same filled and evaluated model as its solver.
 */
using System;
using System.IO;
using System.Xml;

using ESRI.ArcGIS.MetadataTranslator;
using ESRI.ArcGIS.MetadataTranslator.IO;
using ESRI.ArcGIS.MetadataTranslator.Parser;
using ESRI.ArcGIS.MetadataTranslator.Schema;
using ESRI.ArcGIS.MetadataTranslator.Template;

/// <summary>
/// Translates one dataset's facts into an XML document:
/// Translate CODELISTS RULES CHECKS TEMPLATE#ID
/// </summary>
public class Program
{
    public static void Main(string[] args)
    {
        LogFactory.ConfigureAppender(Console.Error);
        ModelFactory factory = new ModelFactory();

        IModel model = factory.CreateModel();
        // The codelist path is made absolute from the current directory before it is read.
        new CodelistCatalogueReader(model).Read(Path.GetFullPath(args[0]));
        Load(args[1], model);
        // Runs only after both the codelists and every clause of the rules file are in the model.
        model.EvaluateRules();

        // Failed checks are logged at debug level.
        ISchemaModel schema = factory.CreateSchemaModel(args[2]);
        // The checks file is used twice: to create the schema model and, as clauses, to fill it.
        Load(args[2], schema);
        schema.Observer = new ValidationLog(LogFactory.CreateLog("checks"), false);
        // Debug level lasts only for ValidateModel and is then set back to info, so generator
        // logging below runs at info.
        LogFactory.Level = LogFactory.LEVEL_DEBUG;
        schema.ValidateModel(model);
        LogFactory.Level = LogFactory.LEVEL_INFO;

        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        // The using block disposes the writer, which flushes the indented XML before the trailing
        // newline is written.
        using (XmlWriter writer = XmlWriter.Create(Console.Out, settings))
        {
            Generator generator = new Generator(writer);
            generator.Solver = model;
            generator.Observer = new GeneratorObserverLog(LogFactory.CreateLog("generator"), true);
            // The template reference is resolved against the current directory.
            generator.Generate(new TemplateUrl(Directory.GetCurrentDirectory(), args[3]));
        }
        Console.WriteLine();
    }

    /// <summary>
    /// Asserts each clause of a file, one a line; blank lines and // comments are skipped.
    /// </summary>
    private static void Load(string file, IAssert target)
    {
        // Lines are trimmed before the test, so indented // comments are skipped as well.
        foreach (string line in File.ReadAllLines(file))
        {
            string clause = line.Trim();
            if (clause.Length == 0 || clause.StartsWith("//"))
            {
                continue;
            }
            // A fresh parser per line means each clause must fit on one line. Each clause gets the
            // same prefixes, with the empty prefix as the default namespace for unprefixed names.
            MetaParser parser = new MetaParser(new Scanner(clause));
            parser.NamespaceSupport.DeclarePrefix("v", Namespaces.NS_VAR);
            parser.NamespaceSupport.DeclarePrefix("s", Namespaces.NS_SCHEMA);
            parser.NamespaceSupport.DeclarePrefix("ctrl", Namespaces.NS_CONTROL);
            parser.NamespaceSupport.DeclarePrefix("gmx", "http://www.isotc211.org/2005/gmx");
            parser.NamespaceSupport.DeclarePrefix("", "http://example.org/dataset/");
            target.Assert(parser.ParseExpression());
        }
    }
}
