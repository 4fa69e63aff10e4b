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
                IStruct title = expr as IStruct;
                if (1 == title.Count)
                {
                    ITerm term = title[0];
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
                IStruct title = expr as IStruct;
                if (1 == title.Count)
                {
                    ITerm term = title[0];
                    return term.IsVariable;
                }
            }
            return false;
        }
    }
}
