/*
 * Represents an ordered list of terms backed by a fixed array. It works like a struct without a
 * head: groundness, cloning, hashing and equality walk the elements in order, ToString prints them
 * in square brackets, and evaluation is passed to the solver. The array given to the array
 * constructor is kept as it is, while Terms returns a fresh copy.
 */
using System;
using System.Text;
using System.Collections;

namespace ESRI.ArcGIS.MetadataTranslator.Model.Impl
{
  public class TermListImpl : AbstractTerm, ITermList
 	{
		/// <summary>
		/// Default Constructor
		/// </summary>
    public TermListImpl() 
	  {
      args = new ITerm[0];
    }

    public TermListImpl(ITerm arg1) 
    {
      args = new ITerm[] { arg1  };
    }

    public TermListImpl(ITerm arg1, ITerm arg2)
    {
      args = new ITerm[] { arg1, arg2  };
    }

    /// <summary>
    /// Each list element is cast to ITerm, so a non-term element throws InvalidCastException here.
    /// </summary>
    public TermListImpl(IList argList)
    {
      int size = argList.Count;
      args = new ITerm[size];
      for (int i = 0; i < size; i++) 
      {
        args[i] = (ITerm) argList[i];
      }
    }

    /// <summary>
    /// The caller's array is stored without copying and stays shared with this list.
    /// </summary>
    public TermListImpl(ITerm[] args)
    {
      this.args = args;
    }

    /// <summary>
    /// Set only by the constructors and never reassigned afterwards.
    /// </summary>
    private ITerm[] args;

    public override void Visit(IExpressionVisitor visitor) 
    {
      visitor.VisitList(this);
    }

    public override bool Eval(ISolver solver, Solutions sols) 
    {
      return solver.Eval(this, sols);
    }

    public override bool IsList
    { 
      get { return true; }
    }

    public override ITermList AsList() { return this; }

    /// <summary>
    /// An empty list is ground because the loop finds no element to reject.
    /// </summary>
    public override bool IsGround 
    { 
      get 
      { 
        for (int i = 0; i < args.Length; i++) 
        {
          if (!args[i].IsGround) 
          { 
            return false;
          }
        }
        return true;
      }
    }
    public ITerm this[int index] 
    { 
      get 
      {
        return args[index];
      }  
    }

    public int Count 
    { 
      get 
      { 
        return args.Length; 
      }
    } 

    
    public ITerm[] Terms 
    { 
      get 
      {
        ITerm[] copy = new ITerm[args.Length];
        System.Array.Copy(args, 0, copy, 0, args.Length);   
        return copy;
      }  
    } 

    public override object Clone() 
    {
      // Deep copy: every element is cloned, so the new list shares no term objects with this one.
      ITerm[] members = new ITerm[args.Length];
      for (int i = 0; i < args.Length; i++) 
      {
          members[i] = (ITerm) args[i].Clone();
      }

      return new TermListImpl(members);
    }

    public override string ToString() 
	  {
      StringBuilder buf = new StringBuilder();
      // Elements a and b print as "[a, b]", and an empty list prints as "[]".
      buf.Append("[");
      for (int i = 0; i < args.Length; i++) 
      {
          buf.Append(args[i]).Append(i == args.Length-1 ? "" : ", ");
      }
      buf.Append("]");
      return buf.ToString();
	  }

    public override int GetHashCode() 
    {
      // Starts at -1 and XORs in each element's hash, so an empty list hashes to -1. TupleImpl
      // uses the same scheme, so a list and a tuple with the same elements share a hash and are
      // separated only by the type check in Equals.
      int hash = -1;
      for (int i = 0; i < args.Length; i++) 
      {
         hash ^= args[i].GetHashCode();
      }
      return hash; 
    }
    
    public override bool Equals(Object o) 
    {
	    if (o == null) 
	    {
        return false;
	    }

	    if (this == o) 
	    {
        return true;
	    }

      bool eq = false;
      // Any ITermList can match. It is equal only when the counts agree and each element equals
      // the one at the same position, so two empty lists are equal.
      if (o is ITermList) 
	    {
	      ITermList it = (ITermList) o;
	      
	      if (o is ITermContainer)
	      {
	        ITermContainer li = (ITermContainer) o;
	        if (li.Count == this.Count) 
	        {
	          eq = true;
	          for (int i = 0; i < args.Length; i++) 
	          {
		          eq = args[i].Equals(li[i]);
		          if (!eq)
		          {
		             break;
		          }
	          }
	        }
	      }
	    }
      return eq;
    } 
  }       
}
