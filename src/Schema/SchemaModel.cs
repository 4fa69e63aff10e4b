/*
 * Stores asserted clauses and checks them in order against a solver, reporting progress to an
 * optional observer. Assert accepts predicates and implication rules and appends them to a list.
 * ValidateModel walks that list: it calls the observer's StartValidation, then TestValidation and
 * Eval for each clause, ValidationFailed on each failure, and EndValidation once at the end. The
 * observer's answer to ValidationFailed decides whether the walk stops early. ValidationErrors
 * collects failed clauses, ValidationLog writes events to a log, and ValidationObserverTee
 * forwards every event to two observers.
 */
using System;
using System.IO;
using System.Collections;
using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator.Schema
{
	/// <summary>
	/// Summary description for SchemaModel.
	/// </summary>
	public class SchemaModel : ISchemaModel, IAssert
	{
		/// <summary>
		/// Clauses in assertion order; duplicates are kept and each copy is evaluated.
		/// </summary>
		private IList					clauses;
		private ILog					log;
		private TermFactory				factory = new TermFactory();
		/// <summary>
		/// Null by default, in which case ValidateModel evaluates every clause and reports nothing.
		/// </summary>
		private IValidationObserver		observer;
		private string					source;

		public SchemaModel()
		{
			clauses	 = new ArrayList();
			log		 = LogFactory.CreateLog(this);
		}

		public SchemaModel(string source)
			: this()
		{
			this.source = source;
		}

		public string Source
		{
			get { return source; }
		}

		#region ISchemaModel Members

		public IValidationObserver Observer
		{
			get {return observer;}
			set {observer = value;}
		}

		public IEnumerator Statements
		{
			get { return clauses.GetEnumerator();}
		}

		/// <summary>
		/// Returns true when the model is valid, false when at least one clause failed. Clauses are
		/// evaluated in the order they were asserted.
		/// </summary>
		public bool ValidateModel(ISolver model)
		{
			IExpression	clause = null;
			bool		bStop = false;
			bool		bAnyFailure = false;

			if (null != observer)
				observer.StartValidation(this.source);
			for (int i = 0; i < clauses.Count; ++i)
			{
				// bStop is set only by ValidationFailed, so the failing clause is fully handled
				// and the loop ends on the next pass; clauses after it are never evaluated.
				if (bStop)
					break;

				clause = (IExpression)clauses[i];
				if (null != observer)
					observer.TestValidation(clause);

				// Each clause gets its own Solutions, which is filled by Eval and dumped to the
				// trace log below.
				Solutions	results = Solutions.Create();
				bool succeeded = model.Eval(clause, results);

				// The dump text is built only when tracing is on, so untraced runs skip the string
				// work.
				if (log.IsTraceEnabled)
				{
					StringWriter str = new StringWriter();
					str.WriteLine("Result: " + succeeded + " for: " + clause);
					results.Dump(str);
					log.Trace(str.ToString());
				}
				if (!succeeded)
				{
					bAnyFailure = true;
					if (null != observer)
						bStop = observer.ValidationFailed(clause);
				}
			}
			if (null != observer)
				observer.EndValidation();

			// True only if every evaluated clause succeeded. Example: with three clauses where the
			// second fails and the observer returns true, the third is skipped and false is
			// returned.
			return !bAnyFailure;
		}

		
		#endregion	
		
		#region IAssert implementation

		public void Assert(IExpression expr)
		{
			// IRule is tested first, so a rule that is not an implication is rejected here even if
			// it is also an IPredicate.
			if (expr is IRule)
			{
				if (((IRule)expr).IsImplication)
				{
					AssertExpression((IRule)expr);
				}
				else
				{
					throw new ApplicationException(
						"Model can't store the expression: " + expr.ToString());
				}
				
			}
			else if (expr is IPredicate)
			{
				AssertExpression(expr);
			}
			else
			{
				throw new ApplicationException(
					"Model can't store the expression: " + expr.ToString());
			}
		}

		#endregion

		#region helper functions

		private void AssertExpression(IExpression expr)
		{
			clauses.Add(expr);

			if (log.IsTraceEnabled)
				log.Trace("Adding to schema model: " + expr);
		}

		#endregion
	}

	public class ValidationErrors : IValidationObserver
	{
		private IList					errorList;
		private bool					stopOnErrors; // when an error is found, should continue?

		public ValidationErrors(bool stopOnErrors)
		{
			errorList = new ArrayList();

			this.stopOnErrors = stopOnErrors;
		}
 
		/// <summary>
		/// True once ValidationFailed has been called at least once.
		/// </summary>
		public bool HasError
		{
			get {return 0 < errorList.Count;}
		}

        #region IValidationObserver Members

		public IEnumerator GetErrors()
		{
			return errorList.GetEnumerator();
		}

		public void StartValidation(string source)
		{

		}

		public void EndValidation()
		{

		}

		/// <summary>
		/// Returns the stop flag unchanged; this observer records only failures.
		/// </summary>
		public bool TestValidation(IExpression expr)
		{
			return stopOnErrors;
		}

		/// <summary>
		/// Failed clauses are kept in call order; the flag tells ValidateModel whether to stop
		/// after this one.
		/// </summary>
		public bool ValidationFailed(IExpression expr)
		{
			errorList.Add(expr);
			return stopOnErrors;
		}
		#endregion
	}

	public class ValidationLog : IValidationObserver
	{
		private ILog	log;
		private bool	stopOnError;

		public ValidationLog(ILog log, bool stopOnError)
		{
			this.log = log;
			this.stopOnError = stopOnError;
		}

		#region IValidationObserver
		public void StartValidation(string source)
		{
			log.Debug("Starting validation: " + source);
		}

		public void EndValidation()
		{
			log.Debug("Validation finshed.");
		}

		public bool TestValidation(IExpression expr)
		{
			log.Trace("Testing: " + expr);
			return stopOnError;
		}

		public bool ValidationFailed(IExpression expr)
		{
			log.Debug("Failed on: " + expr);
			return stopOnError;
		}
		#endregion
	}

	public class ValidationObserverTee : IValidationObserver
	{
		private IValidationObserver observer1;
		private IValidationObserver observer2;

		/// <summary>
		/// Neither argument is checked; a null observer makes the first forwarded call throw
		/// NullReferenceException.
		/// </summary>
		public ValidationObserverTee(IValidationObserver observer1,
									   IValidationObserver observer2)
		{
			this.observer1 = observer1;
			this.observer2 = observer2;
		}
		#region IValidationObserver Members

		public void StartValidation(string source)
		{
			observer1.StartValidation(source);
			observer2.StartValidation(source);
		}

		public void EndValidation()
		{
			observer1.EndValidation();
			observer2.EndValidation();
		}

		public bool TestValidation(IExpression expr)
		{
			// The second observer is called before the ||, so it sees the event even when the
			// first asks to stop; the result is true if either asks.
			bool result = observer1.TestValidation(expr);
			result = observer2.TestValidation(expr) || result;

			return result;
		}

		public bool ValidationFailed(IExpression expr)
		{
			bool result = observer1.ValidationFailed(expr);
			result = observer2.ValidationFailed(expr) || result;
			return result;
		}

		#endregion
	}
}
