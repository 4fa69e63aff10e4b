using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator.BuiltIns
{
    /// <summary>
    /// Argument checks and unification shared by the built-in predicates.
    /// </summary>
    public class PredicateHelper
    {
        private PredicateHelper()
        {
        }

        /// <summary>
        /// Unifies term with value through the solver's unifier; a binding made goes to sols as
        /// one new solution.
        /// </summary>
        public static bool Unify(ISolver solver, ITerm term, ITerm value, Solutions sols)
        {
            SubstitutionSet subset = new SubstitutionSet();
            if (!solver.Unifier.Unify(term, value, subset))
            {
                return false;
            }
            if (!subset.IsEmpty)
            {
                sols.Add(subset);
            }
            return true;
        }

        /// <summary>
        /// The arguments of a struct with exactly count of them, or null for any other form.
        /// </summary>
        public static ITerm[] Args(IExpression expr, int count)
        {
            if (expr is IStruct)
            {
                IStruct structure = expr as IStruct;
                if (count == structure.Count)
                {
                    return structure.Terms;
                }
            }
            return null;
        }

        /// <summary>
        /// The texts of the first count arguments, or null when args is null or one of them has
        /// no text.
        /// </summary>
        public static string[] Texts(ITerm[] args, int count)
        {
            if (args == null)
            {
                return null;
            }
            string[] texts = new string[count];
            for (int i = 0; i < count; i++)
            {
                texts[i] = IsLiteralPredicate.CoerceLiteral(args[i]);
                if (texts[i] == null)
                {
                    return null;
                }
            }
            return texts;
        }
    }
}
