/*
 * Holds an ordered list of predicates that together form one conjunction. It is built from an
 * array or a list and read back by index or as a fresh array. It can also be passed to a visitor
 * or a solver, and it prints with commas between predicates.
 */
using System;
using System.Collections;
using System.Text;

namespace ESRI.ArcGIS.MetadataTranslator.Model.Impl
{
	/// <summary>
	/// Summary description for Conjunct.
	/// </summary>
	public class Conjunction : IConjunction
	{
		/// <summary>
		/// Copies the references into a private list, so later changes to predArray do not alter
		/// this conjunction; a null array throws.
		/// </summary>
		public Conjunction(IPredicate[] predArray) {
			predicateList = new ArrayList();
			for (int i=0; i<predArray.Length; i++) {
				predicateList.Add(predArray[i]);
			}
		}

		public Conjunction(IList predicates) {
			predicateList = new ArrayList();
			for (int i=0; i<predicates.Count; i++) {
				predicateList.Add(predicates[i]);
			}
		}

		#region Implement ICloneable Interface

		/// <summary>
		/// Shallow copy: the new conjunction gets its own list but shares the same predicate
		/// objects.
		/// </summary>
		public object Clone() {
			IPredicate[] predArray = new IPredicate[predicateList.Count];
			predicateList.CopyTo(predArray, 0);
			return new Conjunction(predArray);
		}
		#endregion
		
		#region Implement IExpression Interface
		
        public void Visit(IExpressionVisitor visitor) {			
			visitor.VisitConjunction(this);
		}
		#endregion

        #region Implement IPredicateContainer Interface

		public IPredicate this[int index] {
			get {
				return (IPredicate)predicateList[index];
			}
		}

		public int Count {
			get {
				return predicateList.Count;
			}
		}

		/// <summary>
		/// Builds a new array on each call, so callers may change it without touching the stored
		/// list.
		/// </summary>
		public IPredicate[] Predicates {
			get {
				IPredicate[] preds = new IPredicate[predicateList.Count];
				for (int i=0; i<predicateList.Count; i++) {
					preds[i] = (IPredicate)predicateList[i];
				}
				return preds;
			}
		}
		#endregion

		#region Implement IPredicate Interface

		public bool Eval(ISolver solver, Solutions sols) {			
            return solver.Eval(this, sols);
		}
		#endregion

		#region Implement Object overrides
		/// <summary>
		/// Joins predicates with ", ", so p and q print as "p, q"; an empty conjunction prints as
		/// an empty string.
		/// </summary>
		public override string ToString()
		{
			StringBuilder buf = new StringBuilder();
			for (int i=0; i<predicateList.Count; i++) {
				buf.Append(predicateList[i].ToString());
				if (i < predicateList.Count-1)
					buf.Append(", ");					
			}		
			return buf.ToString();
		}
		#endregion

		#region Private Members
		private IList predicateList = null;
		#endregion
	}
}
