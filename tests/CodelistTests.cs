/*
 * Checks that the codelist catalogue reader turns an XML catalogue into gmx:CT_CodelistCatalogue
 * facts, which are then read back with Clauses.Query. The query pattern has four parts: list,
 * code, and a tuple of name and code space. Each test builds a fresh model, reads one data file
 * and inspects the bound values.
 */
using System;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.MetadataTranslator;
using ESRI.ArcGIS.MetadataTranslator.IO;
using Xunit;

public class CodelistTests
{
    /// <summary>
    /// Data files are located relative to the test assembly's folder, so the tests do not depend on
    /// the working directory.
    /// </summary>
    private static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");

    [Fact]
    public void AssertsAFactForEachIdentifierAndName()
    {
        IModel model = new ModelFactory().CreateModel();
        CodelistCatalogueReader reader = new CodelistCatalogueReader(model);
        reader.Read(Path.Combine(Data, "codelists.xml"));

        // The reader's count is expected to equal the number of facts the query finds next, three
        // for codelists.xml.
        Assert.Equal(3, reader.Count);
        Solutions sols = Clauses.Query(model, "gmx:CT_CodelistCatalogue(v:list, v:code, {v:name, v:space})");
        Assert.Equal(3, sols.Count);
        Assert.Equal(new[] { "http://example.org/codes.xml#CI_RoleCode" }, Clauses.Values(sols, "list").Distinct());
        Assert.Equal(new[] { "owner" }, Clauses.Values(sols, "code").Distinct());
        // Ordinal ordering puts "propriétaire" after the ASCII names whatever the current culture
        // is.
        Assert.Equal(new[] { "owner", "owner of the data", "propriétaire" }, Clauses.Values(sols, "name").OrderBy(n => n, StringComparer.Ordinal));
        // Quoted constants in the pattern act as filters: only the name whose code space is "eng"
        // matches, and Single fails if more than one does.
        Assert.Equal("owner of the data", Clauses.Values(Clauses.Query(model, "gmx:CT_CodelistCatalogue(v:list, \"owner\", {v:name, \"eng\"})"), "name").Single());
    }

    [Fact]
    public void ListNamespaceFallsBackToTheFilesLocationAndCodeSpacesMayBeMissing()
    {
        IModel model = new ModelFactory().CreateModel();
        string file = Path.Combine(Data, "codelists-local.xml");
        // A relative path is passed, so the expected list URI checks that it is built from the
        // absolute file location rather than from the path as given.
        new CodelistCatalogueReader(model).Read(Path.GetRelativePath(Directory.GetCurrentDirectory(), file));

        // An empty code space in the pattern matches the names that carry no code space.
        Solutions sols = Clauses.Query(model, "gmx:CT_CodelistCatalogue(v:list, \"dataset\", {v:name, \"\"})");
        // The expected list is the file's absolute URI followed by "#MD_ScopeCode".
        Assert.Equal(new[] { new Uri(file).AbsoluteUri + "#MD_ScopeCode" }, Clauses.Values(sols, "list").Distinct());
        Assert.Equal(new[] { "data set", "dataset" }, Clauses.Values(sols, "name").OrderBy(n => n));
    }
}
