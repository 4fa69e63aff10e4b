/*
 * Reads XML templates into a node tree with TemplateReader and runs them with Generator against a
 * small model, writing to an XmlWriter. Templates are files under the data folder, addressed with
 * TemplateUrl, where an optional "#id" names one template inside the file. A recording observer
 * collects reader errors, and GeneratorObserverLog logs generation errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ESRI.ArcGIS.MetadataTranslator;
using ESRI.ArcGIS.MetadataTranslator.Template;
using Xunit;

public class TemplateTests
{
    private static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");

    /// <summary>
    /// Records reader errors in order; a goal that fails to parse is recorded by its match string.
    /// </summary>
    private class Recorder : ITemplateReaderObserver
    {
        public List<string> Errors = new List<string>();

        public void ErrorParsingGoal(GoalNode node, string msg)
        {
            Errors.Add("goal " + node.MatchString);
        }

        public void SyntaxError(string msg)
        {
            Errors.Add(msg);
        }
    }

    /// <summary>
    /// The model gives tom a list of two kids and a name. The XML declaration is omitted so the
    /// output compares as a plain string, and the writer is disposed before the text is read so
    /// that everything is flushed.
    /// </summary>
    private static string Generate(string url, GeneratorObserverLog observer)
    {
        IModel model = Clauses.Model("e:kids(e:tom, [\"Bob\", \"Liz\"])", "e:name(e:tom, \"Tom\")");
        StringWriter output = new StringWriter();
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.OmitXmlDeclaration = true;
        using (XmlWriter writer = XmlWriter.Create(output, settings))
        {
            Generator generator = new Generator(writer);
            generator.Solver = model;
            generator.Observer = observer;
            generator.Generate(new TemplateUrl(Data, url));
        }
        return output.ToString();
    }

    [Fact]
    public void ReadsTheNodeTreeAndReportsBadQueries()
    {
        TemplateReader reader = new TemplateReader();
        Recorder recorder = new Recorder();
        reader.Observer = recorder;
        ITemplateNode root = reader.Parse(Path.Combine(Data, "read.xml"));

        Assert.IsType<ContainerNode>(root);
        Assert.Equal("all", root.ID);
        Assert.Equal(1, root.NumChildren);
        // Expected shape: container "all", then a fragment goal, the element out, a for-all goal,
        // an intermediate child, and a goal selecting x.
        GoalNode main = (GoalNode)root[0];
        Assert.Equal(GoalNode.FRAGMENT, main.Mode);
        TemplateElement output = (TemplateElement)main[0];
        Assert.Equal("out", output.LocalName);
        GoalNode forEach = (GoalNode)output[0];
        Assert.Equal(GoalNode.FOR_ALL, forEach.Mode);
        Assert.True(forEach.HasGoal);
        Assert.Same(output, forEach.Parent);
        GoalNode valueOf = (GoalNode)forEach[0][0];
        Assert.Equal("x", valueOf.Select);
        // Errors come in document order: the unknown query element, then the goal "e:a(" that
        // could not be parsed.
        Assert.Equal(new[] { "Unknown query element: bogus", "goal e:a(" }, recorder.Errors);

        Assert.Equal("main", new TemplateUrl(Data, "read.xml#main").Root.ID);
        // An id not present in the file raises "Template not found" only when Root is read.
        Exception e = Assert.Throws<Exception>(() => new TemplateUrl(Data, "read.xml#none").Root);
        Assert.StartsWith("Template not found", e.Message);
    }

    [Fact]
    public void GeneratesTheDocumentFromTheModel()
    {
        // Built with false, so errors are logged but the whole document is still written.
        GeneratorObserverLog observer = new GeneratorObserverLog(LogFactory.CreateLog("generator"), false);
        LogCapture.Take();
        string output = Generate("generate.xml#main", observer);
        Assert.Equal("<doc xmlns:g=\"http://g/\">"
            + "<kid g:name=\"Bob\" g:code=\"Bob\">Bob</kid><who>Bob</who>"
            + "<kid g:name=\"Liz\" g:code=\"Liz\">Liz</kid><who>Liz</who>"
            + "<again>Bob</again><again>Liz</again><leaf>x</leaf><fallback /><yes /><in /><in /></doc>", output);
        // The second for-range has fewer solutions than its min.
        Assert.True(observer.HasErrors);
        Assert.Contains("Error [InvalidForRange]", LogCapture.Take());
    }

    [Fact]
    public void InlineGoalsResolveTheirElementsPrefixesAndMayStandOnTheRoot()
    {
        // Output starts at the inline template's own root element and ends with the kid produced
        // from tom's name.
        string output = Generate("inline.xml", new GeneratorObserverLog(LogFactory.CreateLog("generator"), true));
        Assert.StartsWith("<out ", output);
        Assert.EndsWith("><kid>Tom</kid></out>", output);
    }

    [Fact]
    public void ForOneWithTwoSolutionsStopsGeneration()
    {
        GeneratorObserverLog observer = new GeneratorObserverLog(LogFactory.CreateLog("generator"), true);
        // Built with true, a for-one goal that meets two solutions stops generation, leaving only
        // an empty doc element.
        Assert.Equal("<doc />", Generate("generate.xml#strict", observer));
        Assert.True(observer.HasErrors);
    }
}
