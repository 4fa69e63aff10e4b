/*
 * Writes solver trace events to a log with each expression's text cut to a fixed length, and keeps
 * a table of type definitions keyed by term. TypeDefCollection looks a term up directly, or by its
 * head when the term is a struct, and returns the TypeDef holding that term, a redefinable flag
 * and a solver. TypeDef equality and hashing follow its term alone.
 */
using System;
using System.Collections;
using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator
{
	public class TracerLog: ISolverTracer
	{
		const int MAX_LENGTH = 76;

		private ILog log;

		public TracerLog (ILog log)
		{
			this.log = log;
		}

		#region ISolverTracer Members

		/// <summary>
		/// Each event method formats text only when tracing is enabled, so expressions are not
		/// turned into strings otherwise.
		/// </summary>
		public void Call(IExpression expr, ITraceable traceable)
		{
			if (log.IsTraceEnabled)
				log.Trace(String.Format("{0}: {1}", "Call", GetShort(expr.ToString())));
		}

		public void Exit(IExpression expr, ITraceable traceable)
		{
			if (log.IsTraceEnabled)
				log.Trace(String.Format("{0}: {1}", "Exit", GetShort(expr.ToString())));
		}

		public void Redo(IExpression expr, ITraceable traceable)
		{
			if (log.IsTraceEnabled)
				log.Trace(String.Format("{0}: {1}", "Redo", GetShort(expr.ToString())));
		}

		public void Fail(IExpression expr, ITraceable traceable)
		{
			if (log.IsTraceEnabled)
				log.Trace(String.Format("{0}: {1}", "Fail", GetShort(expr.ToString())));
		}

		public void Message(IExpression expr, string message)
		{
			if (log.IsTraceEnabled)
				log.Trace(String.Format("{0}: {1}", message, GetShort(expr.ToString())));
		}
		#endregion

		/// <summary>
		/// Example: a 100-character string becomes its first 76 characters plus "...", 79 in all; a
		/// string of 76 or fewer is returned as is.
		/// </summary>
		string GetShort(string str)
		{
			if (str.Length > MAX_LENGTH)
				return str.Substring(0, MAX_LENGTH) + "...";
			
			return str;
		}
	}

	/// <summary>
	/// Summary description for TypeDefCollection.
	/// </summary>
	public class TypeDefCollection
	{
		private Hashtable	typeDefTable = new Hashtable();

		public TypeDefCollection()
		{
		}

		public void Add(TypeDef typeDef)
		{
			// Hashtable.Add throws ArgumentException if an equal term is already stored, so a term
			// cannot be added twice.
			typeDefTable.Add(typeDef.Term, typeDef);
		}

		public bool Contains(ITerm term)
		{
			// A struct is looked up by its head, so structs sharing a head but differing in
			// members find the same TypeDef.
			if (term.IsStruct)
				term = term.AsStruct().Head;
			return typeDefTable.Contains(term);
		}

		public TypeDef Get(ITerm term)
		{
			if (term.IsStruct)
				term = term.AsStruct().Head;
			// The Hashtable indexer yields null for a missing key, so Get returns null rather than
			// throwing.
			return (TypeDef) typeDefTable[term];
		}
	}

	/// <summary>
	/// Summary description for TypeDef.
	/// </summary>
	public class TypeDef
	{
		static TermFactory	factory = new TermFactory();

		// properties
		private ITerm			term;
		private bool			canRedefine;
		private ISolver			solverPrototype;
        private int hashCode = -1;

		public TypeDef(ITerm term)
		{
			this.term	= term;
		}

		public TypeDef(string ns, string label)
		{
			this.term	= factory.CreateQName(ns, label);
		}


		#region properties

		public ITerm Term
		{
			get {return term;			}			
		}

		public bool Redefinable
		{
			get {return canRedefine;}
			set {canRedefine = value;}
		}

		public ISolver Solver
		{
			get {return solverPrototype;}
			set {solverPrototype = value;}
		}

		#endregion


		public override int GetHashCode()
		{
			// Computed once and cached; term has no setter, so the cached value stays tied to it.
			if (-1 == hashCode)
			{
				hashCode = term.GetHashCode();
			}
			return hashCode;
		}

		public override bool Equals(object obj)
		{
			if (null == obj)
				return false;
	
			if (this == obj)
				return true;

			if (obj is TypeDef)
			{
				TypeDef otherTypeDef = (TypeDef) obj;
				return term.Equals(otherTypeDef.term);
			}

			return false;
		}
		
		public override string ToString()
		{
			return term.ToString();
		}
	}
}
