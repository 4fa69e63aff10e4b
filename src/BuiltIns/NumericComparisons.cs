/*
 * Six numeric comparison predicates, each a thin solver that hands its operator code to one shared
 * evaluator. The evaluator accepts only a two-argument struct whose arguments are both numbers,
 * converts them to double and compares them. Anything else fails instead of binding, including an
 * unbound variable. Nothing is ever unified, so sols is left untouched and each predicate acts
 * purely as a test.
 */
using System;

using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator.BuiltIns
{
    public class NumericComparisons
    {
        private class BinaryArith
        {
            /// <summary>
            /// These are operator codes passed by the nested solvers; only the double overload of
            /// Eval gives them meaning.
            /// </summary>
            public const int GT = 1;
            public const int LT = 2;
            public const int GTE = 3;
            public const int LTE = 4;
            public const int EQ = 5;
            public const int NEQ = 6;
            public static bool Eval(int op, IExpression expr, Solutions sols)
            {
                if (expr is IStruct)
                {
                    IStruct structure = expr as IStruct;
                    if (2 == structure.Count)
                    {
                        ITerm term = structure[0];
                        ITerm term2 = structure[1];

                        // A variable, literal or struct argument fails here, so these predicates
                        // never generate values, only check them.
                        if (!term.IsNumber)
                        {
                            return false;
                        }
                        if (!term2.IsNumber)
                        {
                            return false;
                        }

                        INumberTerm number = term.AsNumber();
                        INumberTerm number2 = term2.AsNumber();

                        // Both sides are compared as doubles, so integer and decimal forms of the
                        // same value agree. For example, 2 and 2.0 succeed under EQ and fail under
                        // NEQ.
                        return Eval(op, number.ToDouble(), number2.ToDouble());
                    }
                }
                return false;
            }
            /// <summary>
            /// Maps an operator code to its comparison. A code outside 1 to 6 matches no case and
            /// yields false.
            /// </summary>
            public static bool Eval(int op, double LHS, double RHS)
            {
                switch (op)
                {
                    case GT:
                        return LHS > RHS;
                    case LT:
                        return LHS < RHS;
                    case GTE:
                        return LHS >= RHS;
                    case LTE:
                        return LHS <= RHS;
                    case EQ:
                        return LHS == RHS;
                    case NEQ:
                        return LHS != RHS;
                }
                return false;
            }
        }

        /// <summary>
        /// Succeeds when the first argument is greater. For example, (3, 2) succeeds, while (2, 3)
        /// and (2, 2) fail; IsGTE would accept (2, 2).
        /// </summary>
        public class IsGT : AbstractSolver
        {
            public override bool Eval(IExpression expr, Solutions sols)
            {
                return BinaryArith.Eval(BinaryArith.GT, expr, sols);
            }
        }

        public class IsLT : AbstractSolver
        {
            public override bool Eval(IExpression expr, Solutions sols)
            {
                return BinaryArith.Eval(BinaryArith.LT, expr, sols);
            }
        }

        public class IsLTE : AbstractSolver
        {
            public override bool Eval(IExpression expr, Solutions sols)
            {
                return BinaryArith.Eval(BinaryArith.LTE, expr, sols);
            }
        }

        public class IsGTE : AbstractSolver
        {
            public override bool Eval(IExpression expr, Solutions sols)
            {
                return BinaryArith.Eval(BinaryArith.GTE, expr, sols);
            }
        }

        public class IsEQ : AbstractSolver
        {
            public override bool Eval(IExpression expr, Solutions sols)
            {
                return BinaryArith.Eval(BinaryArith.EQ, expr, sols);
            }
        }

        public class IsNEQ : AbstractSolver
        {
            public override bool Eval(IExpression expr, Solutions sols)
            {
                return BinaryArith.Eval(BinaryArith.NEQ, expr, sols);
            }
        }
    }
}
