using System.Collections;

using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator.BuiltIns
{
    /// <summary>
    /// s:true, in any form, succeeds and binds nothing.
    /// </summary>
    public class TruePredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            return true;
        }
    }

    /// <summary>
    /// s:fail, in any form, fails.
    /// </summary>
    public class FailPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            return false;
        }
    }

    /// <summary>
    /// ctrl:cut, in any form, succeeds with one solution marked as cut.
    /// </summary>
    public class CutPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            SubstitutionSet subset = new SubstitutionSet();
            subset.Cut();
            sols.Add(subset);
            return true;
        }
    }

    /// <summary>
    /// s:not(G) succeeds when the goal G has no solution; nothing is bound.
    /// </summary>
    public class NotPredicate : AbstractSolver, IRequiresSolver
    {
        public ISolver Solver { get; set; }

        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 1);
            return args != null && !args[0].IsVariable && !Solver.Eval(args[0], Solutions.Create());
        }
    }

    /// <summary>
    /// s:unify(A, B), which "A = B" parses to, unifies A with B.
    /// </summary>
    public class UnifyPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 2);
            return args != null && PredicateHelper.Unify(this, args[0], args[1], sols);
        }
    }

    /// <summary>
    /// s:member(E, L) gives one solution for each member of the list L that unifies with E.
    /// </summary>
    public class MemberPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 2);
            if (args == null || !args[1].IsList)
            {
                return false;
            }
            bool found = false;
            ITerm[] members = args[1].AsList().Terms;
            for (int i = 0; i < members.Length; i++)
            {
                if (PredicateHelper.Unify(this, args[0], members[i], sols))
                {
                    found = true;
                }
            }
            return found;
        }
    }

    /// <summary>
    /// s:unique(L, R) binds R to the list L without repeated members, the first of each kept in
    /// order.
    /// </summary>
    public class UniquePredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 2);
            if (args == null || !args[0].IsList)
            {
                return false;
            }
            IList unique = new ArrayList();
            ITerm[] members = args[0].AsList().Terms;
            for (int i = 0; i < members.Length; i++)
            {
                if (!unique.Contains(members[i]))
                {
                    unique.Add(members[i]);
                }
            }
            return PredicateHelper.Unify(this, args[1], new TermFactory().CreateList(unique), sols);
        }
    }

    /// <summary>
    /// ctrl:findAll(T, G, R) binds R to the list of T instantiated by each solution of G: T once
    /// when G holds without bindings, the empty list when G fails.
    /// </summary>
    public class FindAllPredicate : AbstractSolver, IRequiresSolver
    {
        public ISolver Solver { get; set; }

        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 3);
            if (args == null || args[1].IsVariable)
            {
                return false;
            }
            IList found = new ArrayList();
            Solutions goalSols = Solutions.Create();
            if (Solver.Eval(args[1], goalSols))
            {
                if (0 == goalSols.Count)
                {
                    found.Add(args[0]);
                }
                for (int i = 0; i < goalSols.Count; i++)
                {
                    found.Add(Unifier.Instantiate(args[0], goalSols[i]));
                }
            }
            return PredicateHelper.Unify(this, args[2], new TermFactory().CreateList(found), sols);
        }
    }

    /// <summary>
    /// ctrl:filter(L, V, G, R) binds R to the members E of the list L for which G, with the
    /// variable V bound to E, has a solution.
    /// </summary>
    public class FilterPredicate : AbstractSolver, IRequiresSolver
    {
        public ISolver Solver { get; set; }

        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 4);
            if (args == null || !args[0].IsList || !args[1].IsVariable || args[2].IsVariable)
            {
                return false;
            }
            IList kept = new ArrayList();
            ITerm[] members = args[0].AsList().Terms;
            for (int i = 0; i < members.Length; i++)
            {
                SubstitutionSet member = new SubstitutionSet();
                member.Add(args[1].AsVariable().VariableLabel, members[i]);
                if (Solver.Eval(Unifier.Instantiate(args[2], member), Solutions.Create()))
                {
                    kept.Add(members[i]);
                }
            }
            return PredicateHelper.Unify(this, args[3], new TermFactory().CreateList(kept), sols);
        }
    }

    /// <summary>
    /// ctrl:map(L, V, G, T, R) binds R to T instantiated, for each member E of the list L in
    /// order, with V bound to E and the first solution of G; it fails if G fails for any member.
    /// </summary>
    public class MapPredicate : AbstractSolver, IRequiresSolver
    {
        public ISolver Solver { get; set; }

        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 5);
            if (args == null || !args[0].IsList || !args[1].IsVariable || args[2].IsVariable)
            {
                return false;
            }
            IList mapped = new ArrayList();
            ITerm[] members = args[0].AsList().Terms;
            for (int i = 0; i < members.Length; i++)
            {
                SubstitutionSet member = new SubstitutionSet();
                member.Add(args[1].AsVariable().VariableLabel, members[i]);
                Solutions goalSols = Solutions.Create();
                if (!Solver.Eval(Unifier.Instantiate(args[2], member), goalSols))
                {
                    return false;
                }
                if (0 < goalSols.Count)
                {
                    member = goalSols[0].CreateChild(member);
                }
                mapped.Add(Unifier.Instantiate(args[3], member));
            }
            return PredicateHelper.Unify(this, args[4], new TermFactory().CreateList(mapped), sols);
        }
    }

    /// <summary>
    /// ctrl:maybe(G) passes on the solutions of G when it holds, and still succeeds, binding
    /// nothing, when it fails.
    /// </summary>
    public class MaybePredicate : AbstractSolver, IRequiresSolver
    {
        public ISolver Solver { get; set; }

        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 1);
            if (args == null || args[0].IsVariable)
            {
                return false;
            }
            Solutions goalSols = Solutions.Create();
            if (Solver.Eval(args[0], goalSols))
            {
                foreach (SubstitutionSet subset in goalSols)
                {
                    sols.Add(subset);
                }
            }
            return true;
        }
    }
}
