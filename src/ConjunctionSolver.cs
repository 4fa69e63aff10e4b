/*
 * Solves a conjunction left to right by depth-first backtracking. Each predicate is instantiated
 * with the bindings gathered so far and solved into a fresh solution list. Every resulting binding
 * set is carried on to the next predicate. Complete non-empty binding sets are added to the
 * caller's list, and a cut binding set stops any further alternatives from being tried.
 */
using System;

namespace ESRI.ArcGIS.MetadataTranslator {
	public class ConjunctionSolver : AbstractSolver {
		private ILog log;	
		private ISolver solver;
		private Solutions solutions;
		private Model.IConjunction conj;
		private Unification unify;

		public ConjunctionSolver(ISolver solver) {
			this.solver = solver;
			unify = solver.Unifier;
			log = LogFactory.CreateLog(this);
		}

		public override bool Eval(Model.IExpression expr, Solutions sols) {
			if(!(expr is Model.IConjunction)) {
				log.Error("Conjunction solver cannot solve for: " + expr.ToString());
				throw new ApplicationException("Conjunction solver cannot solve for: " + expr.ToString());
			}
			
			// These are kept in fields so the recursive _Eval can reach them; each Eval call
			// replaces them.
			solutions = sols;
			conj = expr as Model.IConjunction;
			
			return _Eval(0, new SubstitutionSet());
		}
		
		private bool _Eval(int index, SubstitutionSet subset) {
			if(index == conj.Count) {
				if(log.IsTraceEnabled) {
					log.Trace("Adding solution: " + subset.ToLinear());
				}

				// A path that bound nothing still counts as success but adds no row.
				if(!subset.IsEmpty) {
                    solutions.Add(subset);
				}
				
				return true;
			}
			
			Model.IPredicate pred = conj[index];
			Model.IPredicate instPred = (Model.IPredicate)unify.Instantiate(pred, subset);
			
			if(log.IsTraceEnabled) {
				log.Trace("Solving (" + index.ToString() + ") " + instPred.ToString() + " with\n" + subset.ToLinear());
			}
			
			Solutions childs = Solutions.Create();
			bool pred_success = instPred.Eval(solver, childs);
			
			if(log.IsTraceEnabled) {
				if(pred_success) {
					log.Trace("success: " + instPred.ToString());
				} else {
					log.Trace("failure: " + instPred.ToString());
				}
			}
			
			if(!pred_success) {
				return false;
			}
			
			if(0 < childs.Count) {
				bool retval = false;
				
				for(int i = 0; i < childs.Count; i++) {
					SubstitutionSet newSet = childs[i].CreateChild(subset);

					bool ret = _Eval(index + 1, newSet);
					
					if(ret) {
						retval = true;
					}
					
					// A cut returns this branch's own result, ignoring earlier successful
					// alternatives and skipping the remaining ones.
					if(newSet.IsCut) {
						if(log.IsTraceEnabled) {
							log.Trace("Subset was cut. Not attempting anymore solutions.");
						}
						
						return ret;
					}
				}
				
				return retval;
			}
			
			// The predicate held without producing bindings, so the same set goes on to the next
			// predicate.
			return _Eval(index + 1, subset);
		}
	}
}
