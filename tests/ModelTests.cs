/*
 * Exercises the model's solver: ground facts, backward rules written with <--, forward
 * implications written with --> and run by EvaluateRules, conjunction with ",", disjunction with
 * ";", and unification. Models are built from clause text with Clauses.Model and queried with
 * Clauses.Query, which returns null when nothing holds. Names with the e: prefix expand under
 * Clauses.NS, so expected values carry that prefix, and Rows strips it off.
 */
using System;
using System.Linq;
using ESRI.ArcGIS.MetadataTranslator;
using Xunit;

public class ModelTests
{
    /// <summary>
    /// Facts: tom is parent of bob and liz, bob is parent of ann; liz and ann are female, bob is
    /// male.
    /// </summary>
    private static IModel Family()
    {
        return Clauses.Model(
            "e:parent(e:tom, e:bob)", "e:parent(e:tom, e:liz)", "e:parent(e:bob, e:ann)",
            "e:female(e:liz)", "e:female(e:ann)", "e:male(e:bob)");
    }

    /// <summary>
    /// Sorting makes the checks independent of the order in which solutions are found.
    /// </summary>
    private static string[] Sorted(Solutions sols, string variable)
    {
        return Clauses.Values(sols, variable).OrderBy(v => v).ToArray();
    }

    [Fact]
    public void AnswersFactsThroughUnification()
    {
        IModel model = Family();
        Assert.Equal(new[] { Clauses.NS + "bob", Clauses.NS + "liz" }, Sorted(Clauses.Query(model, "e:parent(e:tom, v:c)"), "c"));
        Assert.NotNull(Clauses.Query(model, "e:parent(e:tom, e:bob)"));
        Assert.Null(Clauses.Query(model, "e:parent(e:ann, v:c)"));
        // A goal whose argument count matches no fact gives no solution rather than an error.
        Assert.Null(Clauses.Query(model, "e:parent(e:tom)"));
    }

    [Fact]
    public void AnswersRulesConjunctionsAndDisjunctions()
    {
        IModel model = Family();
        model.Assert(Clauses.Parse("e:grand(v:x, v:z) <-- e:parent(v:x, v:y), e:parent(v:y, v:z)"));
        // Only tom to bob to ann forms a chain, since liz has no children, so ann is the sole
        // grandchild.
        Assert.Equal(new[] { Clauses.NS + "ann" }, Sorted(Clauses.Query(model, "e:grand(e:tom, v:g)"), "g"));

        Assert.Equal(new[] { Clauses.NS + "liz" }, Sorted(Clauses.Query(model, "e:parent(e:tom, v:c), e:female(v:c)"), "c"));
        Assert.Equal(new[] { Clauses.NS + "bob" }, Sorted(Clauses.Query(model, "e:parent(e:tom, v:c), e:male(v:c)"), "c"));
        // Alternatives are tried in order up to the first that holds.
        Assert.Equal(new[] { Clauses.NS + "bob" }, Sorted(Clauses.Query(model, "e:parent(e:nobody, v:c); e:male(v:c)"), "c"));
        // No child of tom is also tom's parent, so the conjunction has no solution and the query
        // returns null.
        Assert.Null(Clauses.Query(model, "e:parent(e:tom, v:c), e:parent(v:c, e:tom)"));

        // A variable bound to a term that still holds a variable is carried into the next goal.
        Assert.Equal(new[] { "a" }, Rows(Clauses.Query(Clauses.Model("e:q(e:f(e:a))"), "v:z = e:f(v:y), e:q(v:z)"), "y"));
    }

    [Fact]
    public void PlainRulesHoldOnlyWhenTheirGuardsDo()
    {
        // The rule's head pairs e:big with the guard s:gt(v:x, 2): e:big(5) holds because 5 > 2,
        // while e:big(1) fails the guard even though e:n(1) exists.
        IModel model = Clauses.Model("e:n(1)", "e:n(5)", "e:big(v:x), s:gt(v:x, 2) <-- e:n(v:x)");
        Assert.NotNull(Clauses.Query(model, "e:big(5)"));
        Assert.Null(Clauses.Query(model, "e:big(1)"));
    }

    [Fact]
    public void RecursiveRulesKeepTheirVariablesApartFromTheQuerys()
    {
        IModel model = Family();
        model.Assert(Clauses.Parse("e:ancestor(v:x, v:y) <-- e:parent(v:x, v:y)"));
        model.Assert(Clauses.Parse("e:ancestor(v:x, v:y) <-- e:parent(v:x, v:z), e:ancestor(v:z, v:y)"));
        // Ancestors of ann: bob by the first rule, and tom by the recursive rule through bob.
        Assert.Equal(new[] { Clauses.NS + "bob", Clauses.NS + "tom" }, Sorted(Clauses.Query(model, "e:ancestor(v:x, e:ann)"), "x"));
        Assert.Equal(new[] { Clauses.NS + "ann", Clauses.NS + "bob", Clauses.NS + "liz" }, Sorted(Clauses.Query(model, "e:ancestor(e:tom, v:z)"), "z"));
    }

    /// <summary>
    /// Turns each solution into one string of the named variables' values, coerced to literals,
    /// with Clauses.NS removed, joined by spaces and sorted, for example "ann owner".
    /// </summary>
    private static string[] Rows(Solutions sols, params string[] variables)
    {
        return Enumerable.Range(0, sols.Count)
            .Select(i => string.Join(" ", variables.Select(v => ESRI.ArcGIS.MetadataTranslator.BuiltIns.IsLiteralPredicate.CoerceLiteral(sols[i][v])?.Replace(Clauses.NS, ""))))
            .OrderBy(r => r).ToArray();
    }

    [Fact]
    public void RulesHandBackOnlyTheGoalsBindings()
    {
        IModel model = Clauses.Model(
            "e:c(e:ds2, e:tom, e:owner)", "e:c(e:ds2, e:ann, e:cust)", "e:code(e:owner, \"owner\")",
            "e:p(e:a, e:b)", "e:p(e:b, e:c)", "e:p(e:c, e:d)", "e:water(e:nile)",
            "e:role(v:ds, v:name) <-- e:c(v:ds, v:who, v:code), e:code(v:code, v:name)",
            "e:anc(v:x, v:y) <-- e:p(v:x, v:y)", "e:anc(v:x, v:z) <-- e:p(v:x, v:y), e:anc(v:y, v:z)",
            "e:kind(v:x, \"river\") <-- e:water(v:x)");
        string[] both = { "ann owner", "tom owner" };
        // The rule uses v:who and v:code internally, and the query uses the same names; both goal
        // orders must give the same rows, so the rule's bindings do not leak into the query.
        Assert.Equal(both, Rows(Clauses.Query(model, "e:c(e:ds2, v:who, v:code), e:role(e:ds2, v:role)"), "who", "role"));
        Assert.Equal(both, Rows(Clauses.Query(model, "e:role(e:ds2, v:role), e:c(e:ds2, v:who, v:code)"), "who", "role"));
        // With the chain a-b-c-d, p(a,b) gives anc(b,c) and anc(b,d), p(b,c) gives anc(c,d), and
        // p(c,d) gives nothing because d has no p fact, which leaves three rows.
        Assert.Equal(new[] { "a b c", "a b d", "b c d" }, Rows(Clauses.Query(model, "e:p(v:y, v:x), e:anc(v:x, v:d)"), "y", "x", "d"));
        Assert.Equal(new[] { "river" }, Rows(Clauses.Query(model, "e:kind(e:nile, v:k)"), "k"));
    }

    [Fact]
    public void RepeatedVariableMustTakeOneValue()
    {
        IModel model = Clauses.Model("e:pair(e:a, e:a)", "e:pair(e:a, e:b)");
        // Only pair(a, a) lets x take the same value in both places.
        Assert.Equal(new[] { Clauses.NS + "a" }, Sorted(Clauses.Query(model, "e:pair(v:x, v:x)"), "x"));
    }

    [Fact]
    public void EvaluateRulesAssertsTheBodyForEachSolution()
    {
        IModel model = Family();
        // Each parent/female solution (tom/liz and bob/ann) asserts both body facts, so daughter
        // and girl each get two facts.
        model.Assert(Clauses.Parse("e:parent(v:x, v:y), e:female(v:y) --> e:daughter(v:y, v:x), e:girl(v:y)"));
        model.EvaluateRules();
        Assert.Equal(new[] { Clauses.NS + "ann", Clauses.NS + "liz" }, Sorted(Clauses.Query(model, "e:daughter(v:d, v:p)"), "d"));
        Assert.Equal(new[] { Clauses.NS + "ann", Clauses.NS + "liz" }, Sorted(Clauses.Query(model, "e:girl(v:g)"), "g"));
        Assert.Null(Clauses.Query(model, "e:daughter(e:bob, v:p)"));
    }

    [Fact]
    public void GroundImplicationAssertsItsBody()
    {
        // An implication with no variables asserts its body once its guard, e:known, holds.
        IModel model = Clauses.Model("e:known", "e:known --> e:flag");
        model.EvaluateRules();
        Assert.NotNull(Clauses.Query(model, "e:flag"));
    }

    [Fact]
    public void AssertRejectsBuiltInsAndKeepsOnlyGroundFacts()
    {
        IModel model = Clauses.Model("e:open(v:x)");
        // A clause with a variable is not stored as a fact, so the query finds nothing.
        Assert.Null(Clauses.Query(model, "e:open(v:y)"));
        // Numbers of equal value are one fact, however they are written.
        Assert.Equal(1, Clauses.Query(Clauses.Model("e:n(1.0)", "e:n(1)"), "e:n(v:x)").Count);
        // A predicate under the s: prefix is built in, and asserting it is refused with a "Cannot
        // redefine term" error.
        Exception e = Assert.Throws<ApplicationException>(() => model.Assert(Clauses.Parse("s:trim(\"a\", \"a\")")));
        Assert.StartsWith("Cannot redefine term", e.Message);
        // A conjunction is refused by a plain model; the schema tests show a schema model
        // accepting one.
        Assert.Throws<ApplicationException>(() => model.Assert(Clauses.Parse("e:a, e:b")));
    }
}
