/*
 * Validates models against a schema model made of implications and facts. ValidateModel returns
 * false when any schema clause fails in the model, and it reports each failure to the schema's
 * Observer. ValidationObserverTee passes each report to two observers. Constructing
 * ValidationErrors or ValidationLog with true asks validation to stop after the first failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ESRI.ArcGIS.MetadataTranslator;
using ESRI.ArcGIS.MetadataTranslator.Model;
using ESRI.ArcGIS.MetadataTranslator.Schema;
using Xunit;

public class SchemaTests
{
    /// <summary>
    /// Schema: both arguments of every parent fact must be persons, and tom and zed must be
    /// persons.
    /// </summary>
    private static ISchemaModel Checks()
    {
        ISchemaModel schema = new ModelFactory().CreateSchemaModel("checks");
        schema.Assert(Clauses.Parse("e:parent(v:x, v:y) --> e:person(v:x)"));
        schema.Assert(Clauses.Parse("e:parent(v:x, v:y) --> e:person(v:y)"));
        schema.Assert(Clauses.Parse("e:person(e:tom)"));
        schema.Assert(Clauses.Parse("e:person(e:zed)"));
        return schema;
    }

    private static IModel Family()
    {
        // Here bob is a child but is not declared a person, and zed is absent, so two schema
        // clauses fail.
        return Clauses.Model("e:parent(e:tom, e:bob)", "e:person(e:tom)");
    }

    /// <summary>
    /// Collects the reported errors as strings in the order they were reported.
    /// </summary>
    private static List<string> Failed(ValidationErrors errors)
    {
        List<string> failed = new List<string>();
        IEnumerator e = errors.GetErrors();
        while (e.MoveNext())
        {
            failed.Add(e.Current.ToString());
        }
        return failed;
    }

    [Fact]
    public void ValidationReportsEachFailingClause()
    {
        ISchemaModel schema = Checks();
        ValidationErrors errors = new ValidationErrors(false);
        schema.Observer = new ValidationObserverTee(errors, new ValidationLog(LogFactory.CreateLog("checks"), false));
        LogCapture.Take();
        bool valid;
        try
        {
            // DEBUG level lets the validation log write its progress lines for the checks below.
            LogFactory.Level = LogFactory.LEVEL_DEBUG;
            valid = schema.ValidateModel(Family());
        }
        finally
        {
            LogFactory.Level = LogFactory.LEVEL_INFO;
        }

        Assert.False(valid);
        // The first implication holds for tom, the second fails for bob, e:person(e:tom) holds and
        // e:person(e:zed) fails; variables print as $x.
        Assert.Equal(new[] { "e:parent($x, $y) --> e:person($y)", "e:person(e:zed)" }, Failed(errors));
        string log = LogCapture.Take();
        Assert.Contains("Starting validation: checks", log);
        Assert.Contains("Failed on: e:person(e:zed)", log);

        // With no parent facts the implications hold vacuously, and both required persons are
        // present.
        Assert.True(schema.ValidateModel(Clauses.Model("e:person(e:tom)", "e:person(e:zed)")));
    }

    [Fact]
    public void ObserverAskingToStopEndsTheLoopBeforeTheNextClause()
    {
        ISchemaModel schema = Checks();
        ValidationErrors stopping = new ValidationErrors(true);
        ValidationErrors all = new ValidationErrors(false);
        schema.Observer = new ValidationObserverTee(all, stopping);
        Assert.False(schema.ValidateModel(Family()));
        // The stopping observer ends validation after the first failure, and the tee gave that
        // same failure to the other observer.
        Assert.Equal(new[] { "e:parent($x, $y) --> e:person($y)" }, Failed(stopping));
        Assert.Equal(Failed(stopping), Failed(all));

        all = new ValidationErrors(false);
        // A ValidationLog built with true also stops validation after the first failure.
        schema.Observer = new ValidationObserverTee(all, new ValidationLog(LogFactory.CreateLog("checks"), true));
        schema.ValidateModel(Family());
        Assert.Equal(Failed(stopping), Failed(all));
    }

    [Fact]
    public void SchemaHoldsOnlyImplicationsAndPredicates()
    {
        ISchemaModel schema = new ModelFactory().CreateSchemaModel();
        // A backward rule is refused by a schema, yet a conjunction is accepted, unlike in a plain
        // model.
        Assert.Throws<ApplicationException>(() => schema.Assert(Clauses.Parse("e:a(v:x) <-- e:b(v:x)")));
        schema.Assert(Clauses.Parse("e:a, e:b"));
        Assert.True(schema.Statements.MoveNext());
    }
}
