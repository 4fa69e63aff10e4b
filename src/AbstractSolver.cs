using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator {
	/// <summary>
	/// Base of the solvers and built-in predicates: each keeps its own unifier and tracer, and its
	/// conjunction and disjunction solvers solve through it.
	/// </summary>
	public abstract class AbstractSolver : ISolver {
		private ISolverTracer tracer;
		private Unification unification = new Unification();

		public abstract bool Eval(IExpression expr, Solutions sols);

		public ISolverTracer Tracer {
			get {
				return tracer;
			}
			set {
				tracer = value;
			}
		}

		public Unification Unifier {
			get {
				return unification;
			}
		}

		public ISolver CreateConjunctionSolver() {
			return new ConjunctionSolver(this);
		}

		public ISolver CreateDisjunctionSolver() {
			return new DisjunctionSolver(this);
		}
	}
}
