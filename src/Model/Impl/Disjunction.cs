/*
 * Holds an ordered list of alternative predicates that form one disjunction. It is built from an
 * array and read back by index, as a fresh array, through a visitor or by the solver, and it
 * prints with semicolons between predicates.
 */
using System;
using System.Collections;
using System.Text;

namespace ESRI.ArcGIS.MetadataTranslator.Model.Impl
{
	/// <summary>
	/// Summary description for Disjunction.
	/// </summary>
	public class Disjunction : IDisjunction	{ 

		/// <summary>
		/// Copies the array's references into a private list; a null array throws, and an empty one
		/// gives an empty disjunction.
		/// </summary>
		public Disjunction(IPredicate[] predArray) {
			predicateList = new ArrayList();
			for (int i=0; i<predArray.Length; i++) {
				predicateList.Add(predArray[i]);
			}
		}

		#region Implement ICloneable Interface

		/// <summary>
		/// The copy shares the predicate objects; only the list is new.
		/// </summary>
		public object Clone() {
			IPredicate[] predArray = new IPredicate[predicateList.Count];
			predicateList.CopyTo(predArray, 0);
			return new Disjunction(predArray);

		}
		#endregion

		#region Implement IExpression Interface
		
		public void Visit(IExpressionVisitor visitor) {
			visitor.VisitDisjunction(this);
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

		/// <summary>
		/// Evaluation is left to the solver, which receives this node and the solutions collection.
		/// </summary>
		public bool Eval(ISolver solver, Solutions sols) {			
            return solver.Eval(this, sols);
		}
		#endregion

		#region Implement Object overrides
		/// <summary>
		/// printString
		/// </summary>
		/// <returns></returns>
		public override string ToString() { 
			// Separates predicates with "; " rather than the comma used by Conjunction, so p or q
			// prints as "p; q".
			StringBuilder buf = new StringBuilder();
			for (int i=0; i<predicateList.Count; i++) {
				buf.Append(predicateList[i].ToString());
				if (i < predicateList.Count-1)
					buf.Append("; ");					
			}		
			return buf.ToString();
		}
		#endregion

		#region Private Members
		private IList predicateList = null;
		#endregion 
	}
}
