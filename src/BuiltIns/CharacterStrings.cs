using System;
using System.Text.RegularExpressions;

using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator.BuiltIns
{
    /// <summary>
    /// s:concat(A1, ..., An, R) binds R to the texts of A1 to An joined with nothing between.
    /// </summary>
    public class ConcatPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            if (expr is IStruct && 2 <= ((IStruct)expr).Count)
            {
                ITerm[] args = ((IStruct)expr).Terms;
                string[] text = PredicateHelper.Texts(args, args.Length - 1);
                return text != null && PredicateHelper.Unify(this, args[args.Length - 1], new TermFactory().CreateLiteral(String.Concat(text)), sols);
            }
            return false;
        }
    }

    /// <summary>
    /// s:join(L, Sep, R) binds R to the texts of the members of list L joined by the text of Sep.
    /// </summary>
    public class JoinPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 3);
            if (args != null && args[0].IsList)
            {
                ITerm[] members = args[0].AsList().Terms;
                string[] text = PredicateHelper.Texts(members, members.Length);
                string separator = IsLiteralPredicate.CoerceLiteral(args[1]);
                return text != null && separator != null && PredicateHelper.Unify(this, args[2], new TermFactory().CreateLiteral(String.Join(separator, text)), sols);
            }
            return false;
        }
    }

    /// <summary>
    /// s:trim(A, R) binds R to the text of A without leading and trailing white space.
    /// </summary>
    public class TrimPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 2);
            string[] text = PredicateHelper.Texts(args, 1);
            return text != null && PredicateHelper.Unify(this, args[1], new TermFactory().CreateLiteral(text[0].Trim()), sols);
        }
    }

    /// <summary>
    /// s:strlen(A, N) binds N to the number of characters in the text of A.
    /// </summary>
    public class StringLengthPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 2);
            string[] text = PredicateHelper.Texts(args, 1);
            return text != null && PredicateHelper.Unify(this, args[1], new TermFactory().CreateNumber(text[0].Length.ToString()), sols);
        }
    }

    /// <summary>
    /// s:md5(A, R) binds R to the MD5 digest of the text of A.
    /// </summary>
    public class MD5Hash : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 2);
            string[] text = PredicateHelper.Texts(args, 1);
            return text != null && PredicateHelper.Unify(this, args[1], new TermFactory().CreateLiteral(MD5.GenerateDigest(text[0])), sols);
        }
    }

    /// <summary>
    /// s:startsWith(A, B): the text of A starts with the text of B, compared ordinally.
    /// </summary>
    public class StartsWithPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            string[] text = PredicateHelper.Texts(PredicateHelper.Args(expr, 2), 2);
            return text != null && text[0].StartsWith(text[1], StringComparison.Ordinal);
        }
    }

    /// <summary>
    /// s:contains(A, B): the text of A contains the text of B, compared ordinally.
    /// </summary>
    public class ContainsPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            string[] text = PredicateHelper.Texts(PredicateHelper.Args(expr, 2), 2);
            return text != null && text[0].Contains(text[1], StringComparison.Ordinal);
        }
    }

    /// <summary>
    /// s:containsIgnoreCase(A, B): as s:contains, ignoring case.
    /// </summary>
    public class ContainsIgnoreCasePredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            string[] text = PredicateHelper.Texts(PredicateHelper.Args(expr, 2), 2);
            return text != null && text[0].Contains(text[1], StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// s:containsOtherCase(A, B): A contains B ignoring case, but not with the same case.
    /// </summary>
    public class ContainsOtherCasePredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            string[] text = PredicateHelper.Texts(PredicateHelper.Args(expr, 2), 2);
            return text != null && text[0].Contains(text[1], StringComparison.OrdinalIgnoreCase) && !text[0].Contains(text[1], StringComparison.Ordinal);
        }
    }

    /// <summary>
    /// s:equalsIgnoreCase(A, B): the texts are equal ignoring case.
    /// </summary>
    public class EqualsIgnoreCasePredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            string[] text = PredicateHelper.Texts(PredicateHelper.Args(expr, 2), 2);
            return text != null && String.Equals(text[0], text[1], StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// s:equalsOtherCase(A, B): the texts are equal ignoring case, but not as they stand.
    /// </summary>
    public class EqualsOtherCase : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            string[] text = PredicateHelper.Texts(PredicateHelper.Args(expr, 2), 2);
            return text != null && String.Equals(text[0], text[1], StringComparison.OrdinalIgnoreCase) && !text[0].Equals(text[1]);
        }
    }

    /// <summary>
    /// s:match(A, P): the regular expression P matches the text of A; a pattern that does not
    /// parse fails.
    /// </summary>
    public class MatchPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            return Matches(expr, true);
        }

        /// <summary>
        /// True when both texts are there, the pattern parses and whether it matches is expected.
        /// </summary>
        internal static bool Matches(IExpression expr, bool expected)
        {
            string[] text = PredicateHelper.Texts(PredicateHelper.Args(expr, 2), 2);
            try
            {
                return text != null && expected == Regex.IsMatch(text[0], text[1]);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// s:nomatch(A, P): the regular expression P does not match the text of A.
    /// </summary>
    public class NoMatchPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            return MatchPredicate.Matches(expr, false);
        }
    }

    /// <summary>
    /// s:nonEmptyString(A): A has text that is not empty once trimmed.
    /// </summary>
    public class IsNonEmptyString : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            string[] text = PredicateHelper.Texts(PredicateHelper.Args(expr, 1), 1);
            return text != null && 0 < text[0].Trim().Length;
        }
    }

    /// <summary>
    /// s:emptyString(A): A has text that is empty once trimmed.
    /// </summary>
    public class IsEmptyString : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            string[] text = PredicateHelper.Texts(PredicateHelper.Args(expr, 1), 1);
            return text != null && 0 == text[0].Trim().Length;
        }
    }

    /// <summary>
    /// s:guid(A): the text of A parses as a GUID.
    /// </summary>
    public class IsGUID : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            string[] text = PredicateHelper.Texts(PredicateHelper.Args(expr, 1), 1);
            Guid guid;
            return text != null && Guid.TryParse(text[0], out guid);
        }
    }
}
