/*
 * Evaluates an IDisjunction as a left-to-right OR. Each alternative goes to the wrapped solver in
 * order, and evaluation stops at the first one that returns true, so later alternatives are not
 * evaluated. Every alternative receives the same Solutions object that the caller passed in.
 */
using System;

using ESRI.ArcGIS.MetadataTranslator.Model;
using ESRI.ArcGIS.MetadataTranslator.Model.Impl;

namespace ESRI.ArcGIS.MetadataTranslator {
    public class DisjunctionSolver : AbstractSolver {
        private ISolver solver;
        private Unification unify;
        private ILog log;

        public DisjunctionSolver(ISolver solver) {
            this.solver = solver;
            unify = solver.Unifier;
            log = LogFactory.CreateLog(this);
        }
        public override bool Eval(IExpression expr, Solutions sols) {
            // Any other expression type is logged at error level and raised as
            // ApplicationException, rather than answered with false.
            if (!(expr is IDisjunction)) {
                log.Error("Disjunction solver cannot solve for: " + expr);
                throw new ApplicationException("Disjunction solver cannot solve for: " + expr);
            }

            IDisjunction disj = expr as IDisjunction;
            for (int i = 0; i < disj.Count; i++) {
                if (log.IsTraceEnabled) {
                    log.Trace("Solving (" + i + ") " + disj[i]);
                }
                bool test = solver.Eval(disj[i], sols);
                if (log.IsTraceEnabled) {
                    log.Trace("eval " + test + " " + disj[i]);
                }
                if (test) {
                    return true;
                }
            }

            // Reached when every alternative returned false or the disjunction has no members.
            return false;
        }
    }
}
