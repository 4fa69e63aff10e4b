/*
 * Represents a compound term: a functor, held as a URI term, followed by a fixed array of argument
 * terms. Equality and hashing are structural, built from the head and from each argument's own
 * Equals and GetHashCode, so two separately built structs with equal parts compare equal. Clone
 * builds a deep copy by cloning the head and every argument. Evaluation is handed to the solver,
 * and Terms returns a copy so callers cannot change the arguments through it.
 */
using System;
using System.Text;
using System.Collections;


namespace ESRI.ArcGIS.MetadataTranslator.Model.Impl
{
	/// <summary>
	/// This is a data structure which is composed of other terms using one compound term.
	/// example: a(n) or a(x,y)
	/// The term which represents a in this example is the functor.   Zero, one or more 
	/// arguements are contained in this compound term.
	/// </summary>
	public class StructImpl : AbstractTerm, IStruct
	{

	  private IURITerm     head;
	  private ITerm[] args;

    /// <summary>
    /// Builds a struct with no arguments, which ToString prints as "f()" for a head printing as f.
    /// </summary>
    public StructImpl(IQNameTerm functor) 
    {
      this.head = functor;
      this.args = new ITerm[0];
    }

    public StructImpl(IQNameTerm head, ITerm arg0)
    {
     this.head = head;
     this.args = new ITerm[] { arg0 };
    }
  
    public StructImpl(IQNameTerm head, ITerm arg0, ITerm arg1)
    {
      this.head = head;
      this.args = new ITerm[] { arg0, arg1 };
    }

    /// <summary>
    /// Each list element is cast to ITerm, so an element that is not a term throws
    /// InvalidCastException during construction.
    /// </summary>
    public StructImpl(IQNameTerm head, IList argList)
    {
      this.head = head;
      int size = argList.Count;
      args = new ITerm[size];
      for (int i = 0; i < size; i++)
      {
        args[i] = (ITerm) argList[i];
      }
    }

    /// <summary>
    /// The array is stored without copying, so any later change the caller makes to it shows in
    /// this struct.
    /// </summary>
    public StructImpl(IQNameTerm head, ITerm[] args)
    {
      this.head = head;
      this.args = args;
    }

    public override void Visit(IExpressionVisitor visitor) 
    {
      visitor.VisitStruct(this);
    }

    public override bool Eval(ISolver solver, Solutions sols) 
    {
      // The struct passes itself to the solver, which decides what proving it means.
      return solver.Eval(this, sols);
    }
  
    public override bool IsStruct
	 { 
		 get { return true; }
	 }

    public override IStruct AsStruct() { return this; }

    /// <summary>
    /// Ground only when the head and every argument are ground; f(a, $x) is not ground because the
    /// variable reports false.
    /// </summary>
    public override bool IsGround 
    { 
      get 
      { 
        if (!head.IsGround) 
        { 
          return false;
        }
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
    public IURITerm Head { get { return head; } } 
    public ITerm this[int index] 
    { 
      get 
      {
        // Reads the stored array directly, so an index outside 0 to Count-1 throws
        // IndexOutOfRangeException.
        return args[index];
      }  
    }
    public int Count { get { return args.Length; } } 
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
        ITerm[] members = new ITerm[args.Length];
        for (int i = 0; i < args.Length; i++) 
        {
            members[i] = (ITerm) args[i].Clone();
        }
        // Casting the head back to IQNameTerm holds because every constructor accepts only an
        // IQNameTerm head.
        IQNameTerm newHead = (IQNameTerm) head.Clone();

        return new StructImpl(newHead, members);
    }
    
    public override string ToString() 
    {
        StringBuilder buf = new StringBuilder();
        // With head p and arguments a and b this builds "p(a, b)"; no separator follows the last
        // argument.
        buf.Append(head.ToString()).Append("(");
        for (int i = 0; i < args.Length; i++) 
        {
            buf.Append(args[i]).Append(i == args.Length-1 ? "" : ", ");
        }
        buf.Append(")");
        return buf.ToString();
    }

    public override int GetHashCode() 
    {
    	 // The head hash is shifted right by one and then XORed with each argument's hash. Because
    	 // XOR ignores order, p(a, b) and p(b, a) get the same hash and are told apart only by
    	 // Equals.
    	 int hash = head.GetHashCode() >> 1;
      for (int i = 0; i < args.Length; i++)
      {
         hash ^= args[i].GetHashCode();
      }
      return hash; 
    }
    
    public override bool Equals(object o) 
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
	    // Any IStruct can match, not only StructImpl. The heads must be equal and the other side's
	    // arguments are read through ITermContainer, which IStruct inherits.
	    if (o is IStruct) 
	    {
	      IStruct struc = (IStruct) o;
		 	 
	      if (head.Equals(struc.Head) && (o is ITermContainer))
	      {
	        ITermContainer it = (ITermContainer) o;
	        if (it.Count == this.Count)
	        {
	           // eq starts true, so two structs with equal heads and no arguments are equal. The
	           // loop stops at the first position whose arguments differ.
	           eq = true;
	           for (int i = 0; i < args.Length; i++) 
	           {
		          eq = args[i].Equals(it[i]);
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
