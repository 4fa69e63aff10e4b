using System;

using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator.BuiltIns
{
    /// <summary>
    /// Succeeds only for a one-argument call whose argument is ground; any other arity or a
    /// non-struct expression fails rather than throwing.
    /// </summary>
    public class IsGroundPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            if (expr is IStruct)
            {
                IStruct structure = expr as IStruct;
                if (1 == structure.Count)
                {
                    ITerm term = structure[0];
                    return term.IsGround;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Succeeds only for a one-argument call whose argument is still an unbound variable; wrong
    /// arity fails.
    /// </summary>
    public class IsVarPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            if (expr is IStruct)
            {
                IStruct structure = expr as IStruct;
                if (1 == structure.Count)
                {
                    ITerm term = structure[0];
                    return term.IsVariable;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// s:literal(X): X is a literal, numbers included.
    /// </summary>
    public class IsLiteralPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 1);
            return args != null && args[0].IsLiteral;
        }

        /// <summary>
        /// The text of a term: the literal of a literal or number, the URI of a URI or QName,
        /// null for anything else.
        /// </summary>
        public static string CoerceLiteral(ITerm t)
        {
            if (t is ILiteralTerm)
            {
                return ((ILiteralTerm)t).Literal;
            }
            if (t is IURITerm)
            {
                return ((IURITerm)t).URI;
            }
            return null;
        }
    }

    /// <summary>
    /// s:number(X): X is a number.
    /// </summary>
    public class IsNumberPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 1);
            return args != null && args[0].IsNumber;
        }
    }

    /// <summary>
    /// s:qname(X): X is a QName.
    /// </summary>
    public class IsQNamePredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 1);
            return args != null && args[0].IsQName;
        }
    }

    /// <summary>
    /// s:struct(X): X is a compound term.
    /// </summary>
    public class IsStructPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 1);
            return args != null && args[0].IsStruct;
        }
    }

    /// <summary>
    /// s:list(X): X is a list.
    /// </summary>
    public class IsListPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 1);
            return args != null && args[0].IsList;
        }
    }

    /// <summary>
    /// s:unground(X): X holds a variable.
    /// </summary>
    public class IsUngroundPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 1);
            return args != null && !args[0].IsGround;
        }
    }
}
