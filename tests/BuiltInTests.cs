/*
 * Exercises the built-in predicates by solving queries against models built from clauses through
 * the Clauses helpers. Each query is parsed as a disjunction, so a comma-separated query must hold
 * as a whole. The tests cover text predicates, term-kind tests, control predicates, values from
 * outside, output, and a rule whose body uses built-ins.
 */
using System;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.MetadataTranslator;
using Xunit;

public class BuiltInTests
{
    private static bool Holds(IModel model, string query)
    {
        // Query gives null only on failure, so a success with no bindings still counts as holding.
        return Clauses.Query(model, query) != null;
    }

    private static string Value(IModel model, string query, string variable)
    {
        Solutions sols = Clauses.Query(model, query);
        Assert.NotNull(sols);
        // Only the first solution is read. ToString keeps the quotes on literals, as the expected
        // strings show.
        return sols[0][variable].ToString();
    }

    [Fact]
    public void TextPredicates()
    {
        IModel model = Clauses.Model();
        // The number 1.5 and the QName e:x are joined as text, and e:x contributes its full
        // namespace URI.
        Assert.Equal("\"a1.5http://example.org/test/x\"", Value(model, "s:concat(\"a\", 1.5, e:x, v:r)", "r"));
        Assert.Equal("\"a-b\"", Value(model, "s:join([\"a\", \"b\"], \"-\", v:r)", "r"));
        Assert.Equal("\"x y\"", Value(model, "s:trim(\"  x y \", v:r)", "r"));
        Assert.True(Holds(model, "s:strlen(\"abc\", v:n), s:eq(v:n, 3)"));
        Assert.Equal("\"900150983cd24fb0d6963f7d28e17f72\"", Value(model, "s:md5(\"abc\", v:r)", "r"));
        Assert.True(Holds(model, "s:startsWith(\"abc\", \"ab\"), s:contains(\"abc\", \"bc\"), s:containsIgnoreCase(\"abc\", \"BC\")"));
        Assert.True(Holds(model, "s:containsOtherCase(\"abc\", \"BC\"), s:equalsIgnoreCase(\"abc\", \"ABC\"), s:equalsOtherCase(\"abc\", \"Abc\")"));
        Assert.True(Holds(model, "s:match(\"a12\", \"^a[0-9]+$\"), s:nomatch(\"b12\", \"^a\"), s:nonEmptyString(\" x \"), s:emptyString(\"  \")"));
        Assert.True(Holds(model, "s:guid(\"3F2504E0-4F89-11D3-9A0C-0305E82C3301\")"));

        Assert.False(Holds(model, "s:startsWith(\"abc\", \"B\")"));
        Assert.False(Holds(model, "s:containsOtherCase(\"abc\", \"bc\")"));
        Assert.False(Holds(model, "s:equalsOtherCase(\"abc\", \"abc\")"));
        Assert.False(Holds(model, "s:nonEmptyString(\"  \")"));
        // The argument e:f("") is a struct rather than a string, so emptyString fails instead of
        // seeing it as empty.
        Assert.False(Holds(model, "s:emptyString(e:f(\"\"))"));
        // An invalid regular expression makes match fail rather than throw.
        Assert.False(Holds(model, "s:match(\"a\", \"(\")"));
        Assert.False(Holds(model, "s:nomatch(e:f(1), \"^a\")"));
        // An unbound variable has no text, so trim fails.
        Assert.False(Holds(model, "s:trim(v:unbound, v:r)"));
        Assert.False(Holds(model, "s:join(\"ab\", \"-\", v:r)"));
        Assert.False(Holds(model, "s:concat(v:r)"));
        Assert.False(Holds(model, "s:guid(\"not a guid\")"));
    }

    [Fact]
    public void KindsOfTerm()
    {
        IModel model = Clauses.Model();
        Assert.True(Holds(model, "s:literal(\"a\"), s:literal(1), s:number(2), s:qname(e:a), s:struct(e:f(1)), s:list([1]), s:unground(e:f(v:x))"));
        Assert.False(Holds(model, "s:literal(e:a)"));
        Assert.False(Holds(model, "s:number(\"2\")"));
        Assert.False(Holds(model, "s:qname(<http://x/>)"));
        Assert.False(Holds(model, "s:struct(e:a)"));
        Assert.False(Holds(model, "s:list({1})"));
        Assert.False(Holds(model, "s:unground(e:f(1))"));
        // Kind tests take exactly one argument, so a second one makes them fail.
        Assert.False(Holds(model, "s:literal(\"a\", \"b\")"));
    }

    [Fact]
    public void ControlPredicatesSolveTheirGoalsThroughTheModel()
    {
        IModel model = Clauses.Model("e:parent(e:tom, e:bob)", "e:parent(e:bob, e:ann)", "e:female(e:ann)");
        // s:true holds with any arguments, and e:ann = e:ann parses to s:unify.
        Assert.True(Holds(model, "s:true, s:true(1), s:not(e:female(e:bob)), e:ann = e:ann"));
        Assert.False(Holds(model, "s:fail"));
        Assert.False(Holds(model, "s:not(e:female(e:ann))"));
        Assert.False(Holds(model, "e:ann = e:bob"));
        Solutions cut = Solutions.Create();
        // Evaluated directly rather than through Query, so its single solution can be inspected
        // for the cut mark.
        Assert.True(model.Eval(Clauses.Parse("ctrl:cut"), cut));
        Assert.True(cut[0].IsCut);

        Assert.Equal(new[] { "1", "2" }, Clauses.Values(Clauses.Query(model, "s:member(v:m, [1, 2])"), "m"));
        Assert.False(Holds(model, "s:member(3, [1, 2])"));
        Assert.Equal("[1, 2, 3]", Value(model, "s:unique([1, 2, 1, 3, 2], v:r)", "r"));

        Assert.Equal("[{1}, {2}]", Value(model, "ctrl:findAll({v:m}, s:member(v:m, [1, 2]), v:r)", "r"));
        // The goal holds with no bindings, so findAll yields the template e:x exactly once.
        Assert.Equal("[e:x]", Value(model, "ctrl:findAll(e:x, e:female(e:ann), v:r)", "r"));
        // e:ann has no children, so the goal fails. R becomes the empty list while findAll itself
        // succeeds.
        Assert.Equal("[]", Value(model, "ctrl:findAll(v:c, e:parent(e:ann, v:c), v:r)", "r"));

        Assert.Equal("[e:ann]", Value(model, "ctrl:filter([e:bob, e:ann], v:p, e:female(v:p), v:r)", "r"));
        Assert.Equal("[{e:tom, e:bob}, {e:bob, e:ann}]", Value(model, "ctrl:map([e:tom, e:bob], v:p, e:parent(v:p, v:c), {v:p, v:c}, v:r)", "r"));
        // e:ann has no parent fact, so the goal fails for the second member and the whole map
        // fails.
        Assert.False(Holds(model, "ctrl:map([e:tom, e:ann], v:p, e:parent(v:p, v:c), v:c, v:r)"));

        Assert.Equal("e:bob", Value(model, "ctrl:maybe(e:parent(e:tom, v:c))", "c"));
        Solutions none = Clauses.Query(model, "ctrl:maybe(e:parent(e:ann, v:c))");
        // maybe still succeeds when its goal fails, but with zero solutions, so Query returns an
        // empty set rather than null.
        Assert.Equal(0, none.Count);
        // A variable goal is refused outright.
        Assert.False(Holds(model, "ctrl:maybe(v:goal)"));
    }

    [Fact]
    public void ValuesFromOutsideAndOutput()
    {
        IModel model = Clauses.Model();
        Assert.Matches("^\"\\d{4}-\\d\\d-\\d\\dT\\d\\d:\\d\\d:\\d\\d\"$", Value(model, "s:now(v:t)", "t"));
        // 4294967295 is uint.MaxValue, the full range of the unsigned 32-bit random value.
        Assert.True(Holds(model, "s:secureRandom32(v:n), s:number(v:n), s:gte(v:n, 0), s:lte(v:n, 4294967295)"));
        Assert.False(Holds(model, "s:now(v:a, v:b)"));

        // The console writers are restored in finally, so a failing assertion cannot leave later
        // tests writing into these StringWriters.
        TextWriter stdout = Console.Out;
        TextWriter stderr = Console.Error;
        StringWriter output = new StringWriter();
        StringWriter errors = new StringWriter();
        try
        {
            Console.SetOut(output);
            Console.SetError(errors);
            Assert.True(Holds(model, "s:stdout(\"a\", 1, e:f(v:x)), s:stderr(\"b\")"));
        }
        finally
        {
            Console.SetOut(stdout);
            Console.SetError(stderr);
        }
        // The unbound variable has no text, so it is written as it prints, $x.
        Assert.Equal("a 1 e:f($x)" + Environment.NewLine, output.ToString());
        Assert.Equal("b" + Environment.NewLine, errors.ToString());

        // Drains earlier log output so that the next Take sees only this query's line.
        LogCapture.Take();
        Assert.True(Holds(model, "ctrl:log(\"seen\", 2)"));
        Assert.Contains("[INFO] - LogPredicate - seen 2", LogCapture.Take());
    }

    [Fact]
    public void RuleBodiesUseBuiltIns()
    {
        IModel model = Clauses.Model(
            "e:name(e:a, \"Ann\")", "e:name(e:b, \"Bob\")", "e:hidden(e:b)",
            "e:label(v:x, v:l) <-- e:name(v:x, v:n), s:not(e:hidden(v:x)), s:concat(\"Name: \", v:n, v:l)");
        // e:b is excluded by the s:not(e:hidden) step, leaving one solution.
        Solutions sols = Clauses.Query(model, "e:label(v:who, v:text)");
        Assert.Equal(new[] { "Name: Ann" }, Clauses.Values(sols, "text"));
        // The who binding coerces to the full URI of e:a, Clauses.NS followed by the local name.
        Assert.Equal(Clauses.NS + "a", Clauses.Values(sols, "who").Single());
    }
}
