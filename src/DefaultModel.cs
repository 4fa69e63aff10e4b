/*
 * Answers queries against a store of ground facts, ordinary rules and implications, plus a table
 * of built-in predicates registered by the constructor. Eval sends an expression, by its kind,
 * through the nested visitor: terms go to _Eval, conjunctions and disjunctions to their own
 * solvers, and implication rules to ImplicationSolver. _Eval hands a built-in term to its
 * registered solver. Otherwise it collects bindings from each stored fact that unifies, then from
 * each rule whose head unifies, by solving that rule's guards and body. EvaluateRules runs
 * implications forward and asserts their instantiated body terms as new facts, and VariableWalker
 * gathers the query variable labels that ModRule uses.
 */
using System;
using System.Collections;
using System.IO;

using ESRI.ArcGIS.MetadataTranslator.Model;

using ESRI.ArcGIS.MetadataTranslator.BuiltIns;
using static ESRI.ArcGIS.MetadataTranslator.BuiltIns.NumericComparisons;

namespace ESRI.ArcGIS.MetadataTranslator {
	public class DefaultModel : IModel, IAssert, ISolver, IExtendLogic {
		private const string SchemaNamespace = Namespaces.NS_SCHEMA;
		private const string ControlNamespace = Namespaces.NS_CONTROL;

		/// <summary>
		/// Builds the conjunctions that join a head or guards with a body.
		/// </summary>
		private TermFactory factory = new TermFactory();
		/// <summary>
		/// Ground facts used as keys; the value is only a presence marker, so each fact is held
		/// once.
		/// </summary>
		private Hashtable stmts;
		/// <summary>
		/// Non-implication rules, tried in list order by _Eval.
		/// </summary>
		private IList rules;
		/// <summary>
		/// Rules with IsImplication set; only EvaluateRules runs them.
		/// </summary>
		private IList implications;
		private Unification unification;
		/// <summary>
		/// A term found here is solved by its registered solver and is never looked up among facts
		/// or rules.
		/// </summary>
		private TypeDefCollection builtInList;
		/// <summary>
		/// Optional; while it is null no trace calls are made.
		/// </summary>
		private ISolverTracer tracer;
		
		private ILog log;
		
		public DefaultModel() {
			log = LogFactory.CreateLog(this);
			
			unification = new Unification();
			unification.HigherOrder = false;

			stmts = new Hashtable();
			rules = new ArrayList();
			implications = new ArrayList();
			
			builtInList = new TypeDefCollection();
			
			TypeDef typeDef = null;
			
			// Each built-in is registered under a namespace and a name; AddRelation also hands
			// this model to solvers that ask for one.
			typeDef = new TypeDef(SchemaNamespace, "secureRandom32");
			typeDef.Solver = new SecureRandomPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(ControlNamespace, "log");
			typeDef.Solver = new LogPredicate();
			AddRelation(typeDef);

			typeDef = new TypeDef(SchemaNamespace, "now");
			typeDef.Solver = new NowPredicate();
			AddRelation(typeDef);

			typeDef = new TypeDef(ControlNamespace, "genGuid");
			typeDef.Solver = new GuidGen();
			AddRelation(typeDef);

			typeDef = new TypeDef(SchemaNamespace, "guid");
			typeDef.Solver = new IsGUID();
			AddRelation(typeDef);

			typeDef = new TypeDef(SchemaNamespace, "match");
			typeDef.Solver = new MatchPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "nomatch");
			typeDef.Solver = new NoMatchPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "concat");
			typeDef.Solver = new ConcatPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "join");
			typeDef.Solver = new JoinPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(ControlNamespace, "findAll");
			typeDef.Solver = new FindAllPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "unique");
			typeDef.Solver = new UniquePredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(ControlNamespace, "filter");
			typeDef.Solver = new FilterPredicate();
			AddRelation(typeDef);

			typeDef = new TypeDef(ControlNamespace, "map");
			typeDef.Solver = new MapPredicate();
			AddRelation(typeDef);

			typeDef = new TypeDef(ControlNamespace, "maybe");
			typeDef.Solver = new MaybePredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "equalsOtherCase");
			typeDef.Solver = new EqualsOtherCase();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "containsOtherCase");
			typeDef.Solver = new ContainsOtherCasePredicate();
			AddRelation(typeDef);

			typeDef = new TypeDef(SchemaNamespace, "containsIgnoreCase");
			typeDef.Solver = new ContainsIgnoreCasePredicate();
			AddRelation(typeDef);

			typeDef = new TypeDef(SchemaNamespace, "trim");
			typeDef.Solver = new TrimPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "strlen");
			typeDef.Solver = new StringLengthPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "startsWith");
			typeDef.Solver = new StartsWithPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "contains");
			typeDef.Solver = new ContainsPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "member");
			typeDef.Solver = new MemberPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "list");
			typeDef.Solver = new IsListPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "md5");
			typeDef.Solver = new MD5Hash();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "equalsIgnoreCase");
			typeDef.Solver = new EqualsIgnoreCasePredicate();
			AddRelation(typeDef);

			typeDef = new TypeDef(SchemaNamespace, "nonEmptyString");
			typeDef.Solver = new IsNonEmptyString();
			AddRelation(typeDef);

			typeDef = new TypeDef(SchemaNamespace, "emptyString");
			typeDef.Solver = new IsEmptyString();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "unify");
			typeDef.Solver = new UnifyPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "stdout");
			typeDef.Solver = new StdOutPredicate();
			AddRelation(typeDef);			

			typeDef = new TypeDef(SchemaNamespace, "stderr");
			typeDef.Solver = new StdErrPredicate();
			AddRelation(typeDef);			

			typeDef = new TypeDef(SchemaNamespace, "not");
			typeDef.Solver = new NotPredicate();
			AddRelation(typeDef);			
			
			typeDef = new TypeDef(SchemaNamespace, "true");
			typeDef.Solver = new TruePredicate();
			AddRelation(typeDef);			
			
			typeDef = new TypeDef(ControlNamespace, "cut");
			typeDef.Solver = new CutPredicate();
			AddRelation(typeDef);			
			
			typeDef = new TypeDef(SchemaNamespace, "fail");
			typeDef.Solver = new FailPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "literal");
			typeDef.Solver = new IsLiteralPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "number");
			typeDef.Solver = new IsNumberPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "qname");
			typeDef.Solver = new IsQNamePredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "struct");
			typeDef.Solver = new IsStructPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "unground");
			typeDef.Solver = new IsUngroundPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "ground");
			typeDef.Solver = new IsGroundPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "var");
			typeDef.Solver = new IsVarPredicate();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "gt");
			typeDef.Solver = new IsGT();
			AddRelation(typeDef);

			typeDef = new TypeDef(SchemaNamespace, "lt");
			typeDef.Solver = new IsLT();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "lte");
			typeDef.Solver = new IsLTE();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "gte");
			typeDef.Solver = new IsGTE();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "eq");
			typeDef.Solver = new IsEQ();
			AddRelation(typeDef);
			
			typeDef = new TypeDef(SchemaNamespace, "neq");
			typeDef.Solver = new IsNEQ();
			AddRelation(typeDef);
		}
		
		public Unification Unifier {
			get {
				return unification;
			}
		}
		
		/// <summary>
		/// A solver implementing IRequiresSolver receives this model as its Solver, so registration
		/// must go through here rather than through builtInList directly.
		/// </summary>
		public void AddRelation(TypeDef typeDef) {
			builtInList.Add(typeDef);
			if(typeDef.Solver is IRequiresSolver) {
				((IRequiresSolver)typeDef.Solver).Solver = this;
			}
		}
		
		/// <summary>
		/// For each implication, the head and guards are solved together as one conjunction, and
		/// the terms of the body's first alternative are asserted once per solution found. With no
		/// bindings they are asserted as they are.
		/// </summary>
		public void EvaluateRules() {
			if(implications.Count == 0) {
				return;
			}
			
			// Count is read on each pass, so an implication asserted by an earlier implication's
			// body is appended and is also run in this same loop.
			for(int index = 0; index < implications.Count; index++) {
				Model.IRule rule = (Model.IRule)implications[index];
				
				IList terms = new ArrayList();
				
				Model.ITerm head = rule.Head;
				Model.IPredicate[] guards = rule.Guard;
				
				// The head comes first so that its bindings are applied when the conjunction
				// solver instantiates each guard.
				terms.Add(head);
				
				for(int i = 0; i < guards.Length; i++) {
					terms.Add(guards[i]);
				}
				
				Model.IConjunction conj = factory.CreateConjunction(terms);
				Solutions sols = Solutions.Create();
				
				// A false result means the head or a guard could not be satisfied, and nothing is
				// asserted.
				if(Eval(conj, sols)) {
					bool matched = true;
					bool anySols = 0 < sols.Count;

					if(matched && !anySols) {
						// Held with no binding: one empty solution asserts the body's terms as they are.
						sols.Add(new SubstitutionSet());
					}
					if(matched) {
						Model.IPredicate pred = rule.Body;
						
						// Descends through the first alternative of nested disjunctions until a
						// conjunction or a term is reached; each of its terms is instantiated and
						// asserted for each solution.
						while(!(pred is Model.ITerm) && !(pred is Model.IConjunction)) {
							// A container with no members stops the descent.
							Model.IPredicateContainer predCont = pred as Model.IPredicateContainer;
							if(predCont != null && 0 < predCont.Count) {
								pred = predCont[0];
							} else {
								break;
							}
						}

						// A single term is wrapped in a one-element array so both shapes share one
						// loop. Example: two solutions and a body conjunction of three terms make
						// six Assert calls.
						Model.IPredicate[] preds = pred is Model.IConjunction ? ((Model.IConjunction)pred).Predicates : new Model.IPredicate[] { pred };
						for(int j = 0; j < sols.Count; j++) {
							foreach(Model.IPredicate bodyTerm in preds) {
								// A result that still holds variables is not stored, because
								// AssertTerm only logs a warning for it.
								Model.IExpression inst = unification.Instantiate(bodyTerm, sols[j]);
								
								Assert(inst);
							}
						}
					}
				}
			}
		}
		
		#region " IAssert implementation "
		/// <summary>
		/// Rules and terms are accepted; any other expression kind throws ApplicationException.
		/// </summary>
		public void Assert(Model.IExpression expr) {
			if(expr is Model.IRule) {
				AssertRule(expr as Model.IRule);
				
			} else if(expr is Model.ITerm) {
				AssertTerm(expr as Model.ITerm);
				
			} else {
				throw new ApplicationException("Model cannot handle the expression: " + expr.ToString());
			}
		}
		
		/// <summary>
		/// Implications go to the forward-running list, and every other rule goes to the list that
		/// _Eval consults.
		/// </summary>
		private void AssertRule(Model.IRule rule) {
			if(log.IsDebugEnabled) {
				log.Debug("adding rule: " + rule.ToString());
			}

			if(rule.IsImplication) {
				implications.Add(rule);

			} else {
				rules.Add(rule);
			}
		}
		
		/// <summary>
		/// Built-in names whose TypeDef is not redefinable are rejected. Only ground terms are
		/// stored; asserting the same fact twice keeps one entry, and a term with variables is
		/// logged as a warning and dropped.
		/// </summary>
		private void AssertTerm(Model.ITerm term) {
			TypeDef typeDef = builtInList.Get(term);
			
			if(typeDef != null && !typeDef.Redefinable) {
				throw new ApplicationException("Cannot redefine term: " + term);
				
			} else if(term.IsGround) {
				if(!stmts.ContainsKey(term)) {
					if(log.IsDebugEnabled) {
						log.Debug("adding: " + term.ToString());
					}
					stmts.Add(term, true);
				}
			} else {
				log.Warn("Store can't handle unbound terms, found: " + term);
			}
		}
		#endregion

		#region " ISolver implementation "
		/// <summary>
		/// A fresh visitor per call carries its own sols, so nested Eval calls made by solvers each
		/// fill their own list.
		/// </summary>
		public bool Eval(Model.IExpression expr, Solutions sols) {
			ExpressionSolver exprSolver = new ExpressionSolver(this, sols);
			return exprSolver.Eval(expr);
		}
		
		/// <summary>
		/// The tracer, when set, gets Call before the solver runs and then Exit or Fail to match
		/// the solver's result.
		/// </summary>
		private bool builtInEval(Model.ITerm term, Solutions sols) {
			if(log.IsTraceEnabled) {
				log.Trace("registered predicate: " + term.ToString());
			}

			TypeDef typeDef = builtInList.Get(term);
			// A term with no TypeDef yields false.
			if(typeDef != null) {
				ISolver solver = typeDef.Solver;
				if(solver != null) {
					if(tracer != null) {
						tracer.Call(term, null);
					}
					
					bool retval = solver.Eval(term, sols);
					
					if(tracer != null) {
						if(retval) {
							tracer.Exit(term, null);
						} else {
							tracer.Fail(term, null);
						}
					}
					
					return retval;
					
				} else {
					if(tracer != null) {
						tracer.Call(term, null);
						tracer.Fail(term, null);
						throw new ApplicationException("No solver for term: " + term);
					}
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Routes one expression to its solving path and keeps the outcome in success; sols is
		/// fixed at construction, so each instance serves one Eval call.
		/// </summary>
		private class ExpressionSolver : AbstractExpressionVisitor {
			private bool success;
			private Solutions sols;
			private DefaultModel model;
			
			public ExpressionSolver(DefaultModel model, Solutions sols) {
				this.model = model;
				this.sols = sols;
			}
	
			public bool Eval(Model.IExpression expr) {
				expr.Visit(this);
				return success;
			}
			
			/// <summary>
			/// Throws instead of reporting failure, so an expression that cannot be solved stops
			/// the query.
			/// </summary>
			public override void VisitUnknown(Model.IExpression expr) {
				throw new Exception("Solver can't solve: " + expr.ToString());
			}
			
			public override void VisitStruct(Model.IStruct structure) {
				success = model._Eval(structure, sols);
			}

			public override void VisitQName(Model.IQNameTerm qname) {
				success = model._Eval(qname, sols);
			}
			
			public override void VisitTuple(Model.ITuple tuple) {
				success = model._Eval(tuple, sols);
			}
			
			/// <summary>
			/// Only implication rules are solved here; a plain rule given as a query fails without
			/// throwing.
			/// </summary>
			public override void VisitRule(Model.IRule rule) {
				if(!rule.IsImplication) {
					success = false;
					return;
				}
				
				ImplicationSolver solver = new ImplicationSolver(model);
				success = solver.Eval(rule, sols);
			}
			
			public override void VisitURI(Model.IURITerm uri) {
				success = model._Eval(uri, sols);
			}
			
			/// <summary>
			/// A new ConjunctionSolver is built for each conjunction, so its per-call fields are
			/// never shared between nested solves.
			/// </summary>
			public override void VisitConjunction(Model.IConjunction conj) {
				ISolver solver = model.CreateConjunctionSolver();
				success = solver.Eval(conj, sols);
			}

			public override void VisitDisjunction(Model.IDisjunction disj) {
				ISolver solver = new DisjunctionSolver(model);
				success = solver.Eval(disj, sols);
			}
		}
		
		/// <summary>
		/// Collects the variable labels of the query term that are not flagged IsAny and passes
		/// them to ExpressionUpdate, which builds the rule form that _Eval unifies with the query.
		/// The stored rule in the list is not replaced.
		/// </summary>
		public static Model.IRule ModRule(Model.IRule rule, Model.ITerm queryTerm) {
			VariableWalker walker = new VariableWalker();
			queryTerm.Visit(walker);
			
			ExpressionUpdate update = new ExpressionUpdate(walker.Vars);
			rule.Visit(update);
			
			Model.IExpression newExpr = update.GetNew(rule);
			
			return (Model.IRule)newExpr;
		}

		/// <summary>
		/// Three sources are tried in order and all of them contribute: a ground term that is
		/// itself stored marks a match, each stored fact that unifies adds its binding set, and
		/// each rule whose head unifies adds bindings from its body. Example: the query p(X) with
		/// facts p(a) and p(b), and a rule with head p(c) whose body holds, gives three solutions.
		/// </summary>
		private bool _Eval(Model.ITerm term, Solutions sols) {
			if(IsBuiltIn(term)) {
				return builtInEval(term, sols);
			}

			bool retval = false;

			// A ground hit only sets the match fields of sols and adds no binding set here; the
			// fact loop below also visits the same fact.
			if(term.IsGround && stmts.ContainsKey(term)) {
				if(tracer != null) {
					tracer.Call(term, null);
					tracer.Exit(term, null);
				}
				retval = true;
				sols.Matched = true;
				sols.MatchSuccess = true;
				sols.MatchedExpression = term;
			}
			
			// Hashtable enumeration order is unspecified, so fact solutions don't arrive in
			// insertion order.
			IEnumerator stmtEnum = stmts.Keys.GetEnumerator();

			while(stmtEnum.MoveNext()) {
				// A fresh set for each fact keeps one fact's bindings out of the next fact's
				// attempt.
				SubstitutionSet set = new SubstitutionSet();
				
				if(unification.Unify(term, (Model.ITerm)stmtEnum.Current, set)) {
					if(tracer != null) {
						tracer.Call((Model.ITerm)stmtEnum.Current, null);
						tracer.Exit((Model.ITerm)stmtEnum.Current, null);
					}
					
					sols.Add(set);
					retval = true;
					sols.Matched = true;
					sols.MatchSuccess = true;
					sols.MatchedExpression = (Model.IExpression)stmtEnum.Current;
				}
			}
			
			Model.IRule rule = null;
			Model.ITerm ruleHead = null;
			Model.IPredicate[] guards = null;

			for(int i = 0; i < rules.Count; i++) {
				SubstitutionSet set = new SubstitutionSet();

				rule = (Model.IRule)rules[i];
				
				rule = ModRule(rule, term);

				ruleHead = rule.Head;
				
				// The bindings go into set; the instantiated head is kept both for the tracer and
				// for mapping body results back to the query.
				if(unification.Unify(ruleHead, term, set)) {
					Model.ITerm instHead = (Model.ITerm)unification.Instantiate(ruleHead, set);
					
					if(tracer != null) {
						tracer.Call(instHead, null);
					}

					guards = rule.Guard;
					// The guards are solved in front of the body, as one conjunction with it, so a
					// guard that does not hold fails the rule and the guards' bindings reach the body.
					bool any_guard_success = true;

					if(any_guard_success) {
						Model.IPredicate pred = rule.Body;
						// Example: guards g1 and g2 with body b become the conjunction g1, g2, b;
						// with no guards, b alone is solved.
						if(0 < guards.Length) {
							pred = factory.CreateConjunction(new ArrayList(guards) { rule.Body });
						}
						
						// Head bindings are applied before solving, so body variables shared with
						// the head are already bound.
						Model.IExpression instPred = unification.Instantiate(pred, set);
						
						// The body is solved into its own list; the caller gets only the bindings of
						// the goal's own variables, one set for each body solution.
						Solutions bodySols = Solutions.Create();
						bool body_success = Eval(instPred, bodySols);
						
						if(body_success) {
							retval = true;
							
							// A body that held with no rows counts as one empty solution.
							if(bodySols.Count == 0) {
								bodySols.Add(new SubstitutionSet());
							}
							
							// Example: the query p(X) meets head p(Y), and the body binds Y to a.
							// The head becomes p(a), and unifying it with p(X) adds the set X=a.
							foreach(SubstitutionSet bodySet in bodySols) {
								SubstitutionSet goalSet = new SubstitutionSet();
								
								// A body solution whose instantiated head no longer unifies with
								// the query is dropped.
								if(unification.Unify(term, (Model.ITerm)unification.Instantiate(instHead, bodySet), goalSet)) {
									sols.Add(goalSet);
								}
							}
						}
						
						// retval covers the whole query, so once a fact or an earlier rule has
						// succeeded this reports Exit.
						if(tracer != null) {
							if(retval) {
								tracer.Exit(instHead, null);
							} else {
								tracer.Fail(instHead, null);
							}
						}
					}
				}
			}

			return retval;
		}
		
		private bool IsBuiltIn(Model.ITerm term) {
			return builtInList.Contains(term);
		}
		#endregion
		
		/// <summary>
		/// Each call builds a new solver, because ConjunctionSolver keeps per-call state in fields.
		/// </summary>
		public ISolver CreateConjunctionSolver() {
			return new ConjunctionSolver(this);
		}
		
		public ISolver CreateDisjunctionSolver() {
			return new DisjunctionSolver(this);
		}
		
		/// <summary>
		/// Setting it to null turns tracing off; every trace call in this class is guarded by a
		/// null check.
		/// </summary>
		public ISolverTracer Tracer {
			get {
				return tracer;
			}
			set {
				tracer = value;
			}
		}
	}

	/// <summary>
	/// Collects the labels of variables reachable from an expression, skipping those flagged IsAny.
	/// Each label is kept once as a key.
	/// </summary>
	public class VariableWalker : AbstractExpressionVisitor {
		/// <summary>
		/// Keys are variable labels; the values are only markers.
		/// </summary>
		private Hashtable varList = new Hashtable();
		
		public VariableWalker() { }
		
		public Hashtable Vars {
			get {
				return varList;
			}
		}
		
		public override void VisitUnknown(Model.IExpression expr) {
			// no op
		}
		
		public override void VisitStruct(Model.IStruct structure) {
			VisitMembers(structure);
		}
		
		/// <summary>
		/// Qualified names, literals, numbers and URIs hold no variables, so the walk stops at
		/// them.
		/// </summary>
		public override void VisitQName(Model.IQNameTerm qname) {
			VisitUnknown(qname);
		}

		public override void VisitLiteral(Model.ILiteralTerm literal) {
			VisitUnknown(literal);
		}

		public override void VisitNumber(Model.INumberTerm number) {
			VisitUnknown(number);
		}

		/// <summary>
		/// Only the head and the body are walked; the guard array is not visited.
		/// </summary>
		public override void VisitRule(Model.IRule rule) {
			rule.Head.Visit(this);
			rule.Body.Visit(this);
		}

		public override void VisitURI(Model.IURITerm uri) {
			VisitUnknown(uri);
		}

		public override void VisitVariable(Model.IVarTerm var) {
			if(!var.IsAny && !varList.ContainsKey(var.VariableLabel)) {
				varList.Add(var.VariableLabel, true);
			}
		}

		public override void VisitConjunction(Model.IConjunction conj) {
			VisitPredicateContainer(conj);
		}
		
		public override void VisitDisjunction(Model.IDisjunction disj) {
			VisitPredicateContainer(disj);
		}

		public override void VisitTuple(Model.ITuple tuple) {
			VisitMembers(tuple);
		}
		
		public override void VisitList(Model.ITermList list) {
			VisitMembers(list);
		}

		/// <summary>
		/// Walks the container's terms by index, so nested structs, tuples and lists are searched
		/// for variables too.
		/// </summary>
		private void VisitMembers(Model.ITermContainer container) {
			for(int i = 0; i < container.Count; i++) {
				container.Terms[i].Visit(this);
			}
		}

		private void VisitPredicateContainer(Model.IPredicateContainer pc) {
			for(int i = 0; i < pc.Count; i++) {
				pc.Predicates[i].Visit(this);
			}
		}
	}
}
