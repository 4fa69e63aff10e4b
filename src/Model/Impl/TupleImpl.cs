/*
 * Represents a tuple, a fixed-size group of terms printed in braces. Like the list term it keeps
 * an array of arguments, is ground only when every argument is ground, clones deeply, and compares
 * and hashes element by element. It has no constructor without arguments, but an empty IList or
 * array still yields a tuple with no elements.
 */
using System;
using System.Text;
using System.Collections;


namespace ESRI.ArcGIS.MetadataTranslator.Model.Impl
{
	/// <summary>
	/// Summary description for Tuple.
	/// </summary>
	public class TupleImpl : AbstractTerm, ITuple
	{
    public TupleImpl(ITerm arg1)
    {
      this.args = new ITerm[] { arg1 };
    }

    public TupleImpl(ITerm arg1, ITerm arg2)
    {
      this.args = new ITerm[] { arg1, arg2 };
    }

    public TupleImpl(ITerm arg1, ITerm arg2, ITerm arg3)
    {
      this.args = new ITerm[] { arg1, arg2, arg3 };
    }

    /// <summary>
    /// Each list element is cast to ITerm, so an element that is not a term throws
    /// InvalidCastException.
    /// </summary>
    public TupleImpl(IList argList)
    {
      int size = argList.Count;
      args = new ITerm[size];
      for (int i = 0; i < size; i++)
      {
        args[i] = (ITerm) argList[i];
      }
    }

    /// <summary>
    /// The caller's array is stored without copying, so the caller and the tuple share it.
    /// </summary>
    public TupleImpl(ITerm[] members)
    {
      this.args = members;
    }

    public override void Visit(IExpressionVisitor visitor) 
    {
      visitor.VisitTuple(this);
    }

    public override bool Eval(ISolver solver, Solutions sols) 
    {
      return solver.Eval(this, sols);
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
      get { return args.Length; }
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

    public override ITuple AsTuple() { return this; }

    public override bool IsTuple
    { 
      get { return true; }
    }

    /// <summary>
    /// {a, $x} is not ground because the variable reports false, while an empty tuple is ground.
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
    
    private ITerm[] args;

    public override object Clone() 
    {
        // Every member is cloned, so the copy shares no term objects with the original.
        ITerm[] members = new ITerm[args.Length];
        for (int i = 0; i < args.Length; i++) 
        {
            members[i] = (ITerm) args[i].Clone();
        }
        return new TupleImpl(members);
    }

    public override string ToString() 
    {
        StringBuilder buf = new StringBuilder();
        // Members a and b print as "{a, b}".
        buf.Append("{");
        for (int i = 0; i < args.Length; i++) {
            buf.Append(args[i]).Append(i == args.Length-1 ? "" : ", ");
        }
        buf.Append("}");
        return buf.ToString();
    }

    public override int GetHashCode() 
    {
      // -1 XOR x equals the bitwise NOT of x, so a one-element tuple {a} hashes to the bitwise NOT
      // of a's hash, and an empty tuple hashes to -1.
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

	    if (this == o) {
	      return true;
	    }
	    // Any ITuple can match. A different count gives false, and the loop returns false at the
	    // first member that differs.
	    if (o is ITuple) 
	    {
	      ITuple tuple = (ITuple) o;
	      if (tuple.Count == this.args.Length) 
	      {
            for (int i = 0; i < args.Length; i++) 
            {
              if (!args[i].Equals(tuple[i])) 
              {
			        return false;
			      }
            }
            return true; 
        }
        return false; // arity failed to match
      }	    
      return false;
    } 
	}
}
