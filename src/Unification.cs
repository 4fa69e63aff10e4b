/*
 * Unifies two terms by recording variable bindings in a SubstitutionSet, and rebuilds expressions
 * with those bindings applied. Unify tests equality first, then binds a variable side, and
 * otherwise compares struct heads and then members pairwise by recursion. HigherOrder makes struct
 * heads unify instead of requiring equality, and LanguageInfo lets a tuple match a literal through
 * its first element. Instantiate hands the expression to a nested visitor that copies it
 * bottom-up, replacing bound variables with their values.
 */
using ESRI.ArcGIS.MetadataTranslator.Model;
using System;
using System.Collections;

namespace ESRI.ArcGIS.MetadataTranslator
{
	/// <summary>
	/// Summary description for Unification.
	/// </summary>
	public class Unification
	{
		/// <summary>
		/// Static, so each constructor call resets it for all instances from the shared log's trace
		/// setting.
		/// </summary>
		private static bool TRACE = false;
		private static	TermFactory	factory = new TermFactory();
		private static  ILog          log = LogFactory.CreateLog("Unification");

		private bool		languageInfo;
		private bool		higherOrder;
		private InstantiationHelper insHelper = new InstantiationHelper();

		public Unification()
		{
			TRACE = log.IsTraceEnabled;
		}

		public bool Unify(ITerm term1, ITerm term2, SubstitutionSet subset)
		{
			if (TRACE)
				log.Trace("attempting unification: " + term1 + ", " + term2);
			
			if ((term1 == null) || (term2 == null))
			{
				if (TRACE)
					log.Trace("fail : (null == term1) || (null == term2)");
				return false;
			}

			// Equal terms succeed without adding any binding.
			if (term1.Equals(term2))
			{
				if (TRACE)
					log.Trace("succeed : term1.Equals(term2)");
				return true;
			}

			if (term1.IsVariable || term2.IsVariable)
			{
				string label;
				if (term1.IsVariable && !term2.IsVariable)
				{
					label = ((IVarTerm)term1).VariableLabel;

					// A variable whose IsAny is true matches any non-variable term and records no
					// binding.
					if (((IVarTerm)term1).IsAny)
						return true;

					// The binding counts only when subset.Add returns true; a false return fails
					// the unification.
					if (subset.Add(label, term2))
					{
						if (TRACE)
							log.Trace("substitution: {" + label + " => " + term2 + "}");
						return true;
					}
					else
					{
						if (TRACE) // we want to see why it failed
							log.Trace("can't do substitution: {" + label + " => " + term2 + "}");
						return false;
					}
				}
				else if (term2.IsVariable && !term1.IsVariable)
				{
					// Swapped so the variable is on the left and the branch above handles it.
					return Unify(term2, term1, subset);
				}
				else
				{
					// Both sides are variables: term1's label is bound to term2 itself, a
					// variable-to-variable binding that Instantiate follows one step.
					label = ((IVarTerm)term1).VariableLabel;
					if (subset.Add(label, term2))
					{
						if (TRACE)
							log.Trace("substitution: " + label + " => " + term2);
						return true;
					}
					else
					{
						if (TRACE) // we want to see why it failed
							log.Trace("can't do substitution: " + label + " => " + term2);
						return false;
					}
				}
			}
			else
			{
				if (languageInfo)
				{
					// With LanguageInfo on, a literal against a tuple unifies the literal with the
					// tuple's first element and returns at once, without comparing the rest; an
					// empty tuple fails.
					if (term1.IsTuple
						&& term2.IsLiteral)
					{

						ITuple tuple = term1.AsTuple();
						return 0 < tuple.Count
							&& Unify(term2, tuple[0], subset);

					}
					else if (term2.IsTuple
						&& term1.IsLiteral)
					{
						ITuple tuple = term2.AsTuple();
						return 0 < tuple.Count
							&& Unify(term1, tuple[0], subset);
					}
				}
				
				// Heads are checked before members; for containers that are not structs this step
				// is skipped and only members are compared.
				if (term1.IsStruct && term2.IsStruct)
				{
					if (!UnifyStruct(term1.AsStruct(), term2.AsStruct(), subset))
					{
						return false;
					}
				}

				if ((term1 is ITermContainer)
					&& (term2 is ITermContainer))
				{
					if (TRACE)
						log.Trace("Comparing members.");
					
					// Bindings made for earlier members are not undone here if a later member
					// fails.
					return UnifyMembers(term1 as ITermContainer,
										term2 as ITermContainer,
										subset);
				}
			}

			// Two unequal non-variable terms that are not both containers never unify.
			return false;
		}

		private bool UnifyStruct(IStruct struct1, IStruct struct2, SubstitutionSet subset)
		{
			if (higherOrder)
			{
				return Unify(struct1.Head, struct2.Head, subset);
			}
			else
			{
				return struct1.Head.Equals(struct2.Head);
			}
		}

		private bool UnifyMembers
			(ITermContainer c1, ITermContainer c2, SubstitutionSet subset)
		{
			bool	success = false;
			// Counts must match; two containers with zero members leave success false, so empty
			// containers unify only through the Equals test in Unify.
			if (c1.Count == c2.Count)
			{
				for (int i = 0; i < c1.Count; ++i)
				{
					success = Unify(c1[i], c2[i], subset);
					if (!success)
						break;
				}
			}
			return success;
		}

		public bool HigherOrder
		{
			get {return higherOrder; }
			set {higherOrder = value; }
		}

		public bool LanguageInfo
		{
			get {return languageInfo; }
			set {languageInfo = value; }
		}

		public IExpression	Instantiate(IExpression expr, SubstitutionSet subset)
		{
			return insHelper.Instantiate(expr, subset);
		}

		private static void Success(ITerm term1, ITerm term2)
		{
			log.Trace("(done) Unifying " + term1 + " and " + term2);
		}

		private static bool Mark(int i)
		{
			if (TRACE)
				log.Trace("> " + i);
			return true;
		}

		class InstantiationHelper : AbstractExpressionVisitor
		{
			private SubstitutionSet	subset;
			private Stack			exprStack = new Stack(); // of IExpression
			private TermFactory		terms = new TermFactory();

			/// <summary>
			/// Nested calls share this stack: each Visit method pushes its one result only after
			/// its children were instantiated and popped, so the Clear in a nested call never
			/// discards a pending result. Returns null if the visit pushed nothing.
			/// </summary>
			public IExpression Instantiate(IExpression expr, SubstitutionSet subset)
			{
				exprStack.Clear();
				this.subset = subset;
				expr.Visit(this);
				if (0 < exprStack.Count)
					return (IExpression)exprStack.Pop();
				return null;
			}

			void push(IExpression expr)
			{
				exprStack.Push(expr);
			}

			#region IExpressionVisitor Members

			/// <summary>
			/// Throws, so instantiating an expression that reaches here fails instead of returning
			/// null.
			/// </summary>
			override public void VisitUnknown(IExpression expr)
			{
				throw new System.Exception("Instantiation failed for: "
													  + expr.ToString());
			}
		
			override public void VisitQName(IQNameTerm qname)
			{
				push(qname.Clone() as IQNameTerm);
			}
		
			override public void VisitLiteral(ILiteralTerm literal)
			{
				push(literal.Clone() as ILiteralTerm);
			}
		
			override public void VisitNumber(INumberTerm number)
			{
				push(number.Clone() as INumberTerm);
			}

			override public void VisitRule(ESRI.ArcGIS.MetadataTranslator.Model.IRule rule)
			{
				// Head, guards and body are instantiated separately, with the same bindings.
				IPredicate	head = rule.Head;
				IPredicate	body = rule.Body;

				ITerm instHead =
					(ITerm)Instantiate(head, subset);
				// The guard array is wrapped in a conjunction so it can be instantiated member by
				// member like any predicate container.
				IPredicate[]	instGuard =
					InstantiatePredicateContainer(terms.CreateConjunction(rule.Guard), subset);
				IPredicate	instBody =
					(IPredicate)Instantiate(body, subset);

				push(terms.CreateRule(instHead, instGuard, instBody, rule.IsImplication));
			}
		
			override public void VisitURI(IURITerm uri)
			{
				push(uri.Clone() as IURITerm);
			}

			override public void VisitVariable(IVarTerm var)
			{
				push(InstantiateVariableCopy(var, subset));
			}

			override public void VisitConjunction(ESRI.ArcGIS.MetadataTranslator.Model.IConjunction conj)
			{
				IPredicate[]	content =
					InstantiatePredicateContainer(conj, subset);
				push(factory.CreateConjunction(content));
			}

			override public void VisitDisjunction(ESRI.ArcGIS.MetadataTranslator.Model.IDisjunction disj)
			{
				IPredicate[]	content =
					InstantiatePredicateContainer(disj, subset);
				push(factory.CreateDisjunction(content));
			}

			override public void VisitList(ITermList list)
			{
				// A ground list has no variables to replace, so it is cloned whole; tuples and
				// structs below follow the same rule.
				if (list.IsGround)
				{
					push((ITerm)list.Clone());
				}
				else
				{
					// iteratively expand the contaned expressions
					// first to determine if there are new structures
					ITerm[] terms = InstantiateContainer(list, subset);
				
					push(factory.CreateList(terms));
				}
			}

			override public void VisitTuple(ITuple tuple)
			{
				if (tuple.IsGround)
				{
					push((ITerm)tuple.Clone());
				}
				else
				{
					// iteratively expand the contaned expressions
					// first to determine if there are new structures
					ITerm[]		terms = InstantiateContainer(tuple, subset);
				
					push(factory.CreateTuple(terms));
				}
			}

			override public void VisitStruct(IStruct structure)
			{
				if (structure.IsGround)
				{
					push((ITerm)structure.Clone());
				}
				else
				{
					// iteratively expand the contaned expressions
					// first to determine if there are new structures
					ITerm[]		terms = InstantiateContainer(structure, subset);
				
					// The head is cloned, not instantiated, and the cast throws
					// InvalidCastException if the clone is not an IQNameTerm.
					push(factory.CreateStruct((IQNameTerm)structure.Head.Clone(),
												   terms));
				}
			}
		
			#endregion

			/// <summary>
			/// Members are instantiated one at a time through Instantiate, keeping the container's
			/// order and count.
			/// </summary>
			IPredicate[] InstantiatePredicateContainer(IPredicateContainer container,
													  SubstitutionSet subset)
			{
				IPredicate[] terms = new IPredicate[container.Count];
				for (int i = 0; i < terms.Length; ++i)
				{
					terms[i] = (IPredicate)Instantiate(container[i], subset);
				}

				return terms;
			}

			ITerm[] InstantiateContainer(ITermContainer container,
											 SubstitutionSet subset)
			{
				ITerm[] terms = new ITerm[container.Count];
				for (int i = 0; i < terms.Length; ++i)
				{
					terms[i] = (ITerm)Instantiate(container[i], subset);
				}

				return terms;
			}

			/// <summary>
			/// Example: with bindings X =&gt; Y and Y =&gt; "a", X becomes a new variable Y, not
			/// "a"; an unbound variable is cloned unchanged.
			/// </summary>
			static ITerm	InstantiateVariableCopy(IVarTerm varTerm,
													SubstitutionSet subset)
			{
				if (subset.Contains(varTerm.VariableLabel))
				{
					ITerm value = subset[varTerm.VariableLabel];
					// A variable binding is copied as a fresh variable with that label, so a chain of
					// bindings is followed one step only; any other binding is cloned as it is.
					if (value.IsVariable)
					{
						return factory.CreateVariable(((IVarTerm)value).VariableLabel);
					}
					else
					{
						return (ITerm)value.Clone();
					}
				}
				else
				{
					return (ITerm)varTerm.Clone();
				}
			}
		}
	}
}
