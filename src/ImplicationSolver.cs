/*
 * Evaluates an IRule as an implication from head to body. The head is solved into a fresh
 * Solutions, and a false head makes the rule hold. Otherwise every substitution found for the head
 * is applied to the body, and each instantiated body is evaluated. The rule fails as soon as one
 * of them is false.
 */
using System;

using ESRI.ArcGIS.MetadataTranslator.Model;
using ESRI.ArcGIS.MetadataTranslator.Model.Impl;

namespace ESRI.ArcGIS.MetadataTranslator {
    public class ImplicationSolver : AbstractSolver {
        private ISolver solver;
        private Unification unify;
        private ILog log;

        public ImplicationSolver(ISolver solver) {
            this.solver = solver;
            unify = solver.Unifier;
            log = LogFactory.CreateLog(this);
        }
        public override bool Eval(IExpression expr, Solutions sols) {
            if (!(expr is IRule)) {
                log.Error("ImplicationSolver solver cannot solve for: " + expr);
                throw new ApplicationException("ImplicationSolver solver cannot solve for: " + expr);
            }

            IRule rule = (IRule)expr;
            if (log.IsTraceEnabled) {
                log.Trace("Solving: " + rule);
            }
            //-- first check if head predicate is true
            Solutions sub = Solutions.Create();
            bool headValue = solver.Eval(rule.Head, sub);
            if (!headValue) {
                //-- for each substitution that gives head pred TRUE
                //-- then instantiate body.  If ANY returns FALSE then
                //   we fail
                return true;
            }
            bool fail = false;
            // If the head is true but produced no substitution sets, this loop does not run and
            // the rule holds.
            for (int i = 0; i < sub.Count; i++) {
                SubstitutionSet sset = sub[i];
                // Instantiating with one head binding set checks the body for that single case;
                // each body gets its own Solutions, which is dropped afterwards.
                IExpression ebody = unify.Instantiate(rule.Body, sset);
                Solutions s = Solutions.Create();
                bool bodyValue = solver.Eval(ebody, s);
                if (!bodyValue) {
                    fail = true;
                    break;
                }
            }
            if (fail) {
                return false;
            }
            return true;
        }
    }
}
