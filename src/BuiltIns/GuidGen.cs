/*
 * Makes a fresh GUID, upper-cased as text, and unifies it with the single argument. It works only
 * when that argument is an unbound variable; any other shape, or an argument that is already
 * bound, fails.
 */
using System;

using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator.BuiltIns
{
    public class GuidGen : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            if (expr is IStruct)
            {
                IStruct structure = expr as IStruct;
                if (1 == structure.Count)
                {
                    ITerm term = structure[0];
                    if (term.IsVariable)
                    {
                        TermFactory factory = new TermFactory();
                        // Upper-casing turns the hex letters a–f that Guid.ToString writes into
                        // A–F.
                        ILiteralTerm stringNode = factory.CreateLiteral(System.Guid.NewGuid().ToString().ToUpper());
                        return PredicateHelper.Unify(this, term, stringNode, sols);
                    }
                }
            }
            return false;
        }
    }
}
