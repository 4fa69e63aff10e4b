/*
 * Holds a rule as a head term, an optional guard of predicates and a body predicate, plus a flag
 * telling whether it is an implication. The parts are stored as given and exposed read-only, Clone
 * copies them, and ToString renders the rule with an arrow whose direction follows the flag. Eval
 * returns true without doing any work, so a rule evaluated as a goal always succeeds.
 */
using System.Text;

using ESRI.ArcGIS.MetadataTranslator.Parser;

namespace ESRI.ArcGIS.MetadataTranslator.Model.Impl
{
	/// <summary>
	/// Summary description for RuleImpl.
	/// </summary>
	public class RuleImpl : IRule, ILocatable
	{
		/// <summary>
		/// One shared empty array serves every rule built without a guard, so Guard reports zero
		/// predicates instead of null.
		/// </summary>
		private static IPredicate[] EMPTY_PREDICATE_ARRAY = new IPredicate[0];
	
		private ITerm			 head;
		private IPredicate body;
		private Location   location;
		private bool       isImplication;
		private IPredicate[] guard = EMPTY_PREDICATE_ARRAY;

		public RuleImpl(ITerm head, IPredicate expr, bool impl)
		{
			this.head = head;
      this.body = expr;
      this.isImplication = impl;
		}

    /// <summary>
    /// The guard array is stored as passed and may be null, which is why Clone and ToString both
    /// test it for null.
    /// </summary>
    public RuleImpl(ITerm head, IPredicate[] guard, IPredicate expr, bool impl)
    {
      this.head = head;
      this.guard = guard;
      this.body = expr;
      this.isImplication = impl;
    }

    public object Clone() 
    {
      if (guard == null) 
      {
        // A null guard is cloned through the three-argument constructor, which gives the clone the
        // shared empty array instead of null.
        return new RuleImpl((ITerm) head.Clone(), (IPredicate) body.Clone(), isImplication);
      } 
      else 
      {
        // Array Clone copies only the array, so the clone's guard holds the same predicate objects
        // as the original, while the head and body are cloned.
        return new RuleImpl((ITerm) head.Clone(), (IPredicate[]) guard.Clone(), (IPredicate) body.Clone(), isImplication);
      }
    }

		public void Visit(IExpressionVisitor visitor) 
		{
      visitor.VisitRule(this);
		}

    /// <summary>
    /// Location is assigned only through this setter, and Clone does not carry it over.
    /// </summary>
    public Location Location { get { return location; } set { location = value; } }

    public bool Eval(ISolver solver, Solutions sols) { return true; }

    public bool IsImplication { get { return isImplication; } }
    public ITerm Head { get  { return head; } }
    public IPredicate Body { get { return body; } }
    public IPredicate[] Guard { get { return guard; }} 

		public override string ToString() 
		{
			StringBuilder buf = new StringBuilder();
			buf.Append(head.ToString());
			// For a head h, guard predicates g1 and g2, and body b that is not an implication, the
			// text is "h, g1, g2 <-- b"; with no guard it is "h <-- b".
			if (guard != null && guard.Length > 0) 
			{ 
				buf.Append(", ");
				for (int i = 0; i < guard.Length; i++) 
				{
          buf.Append(guard[i].ToString());
          if (i < guard.Length - 1) 
					{
						buf.Append(", ");
					}
				}
			}

			if (isImplication) 
			{
				buf.Append(" --> ");
			} 
			else 
			{				
			  buf.Append(" <-- ");
			}
		  buf.Append(body.ToString());

		  return buf.ToString();
		} 
	}
}
