/*
 * Wraps a URI string as an atomic term that is always ground. Equality is by URI text against any
 * IURITerm, the hash is the string's own hash cached on first use, ToString gives the raw URI, and
 * Clone makes a new term with the same string.
 */
using System;

namespace ESRI.ArcGIS.MetadataTranslator.Model.Impl
{
	/// <summary>
	/// Summary description for URITerm.
	/// </summary>
	public class URITerm : AbstractTerm, IURITerm
	{
	 	private String uri;
	 	/// <summary>
	 	/// -1 means the hash is not yet computed; a URI whose string hash is itself -1 is
	 	/// recomputed on every call, with the same result.
	 	/// </summary>
	 	private int hashCode = -1;
		
			
	 	/**
	 	 * basic constructor sets the URI 
	 	 * @param uri -- the uri to use
	 	 */
	 	public URITerm(String uri) 
		 {
	    this.uri = uri;
	 	}


    public override object Clone() 
    {
        // The cached hash is not copied; the clone computes its own when first asked.
        return new URITerm(uri);
    }

    public override void Visit(IExpressionVisitor visitor) 
    {
      visitor.VisitURI(this);
    }

    public override bool Eval(ISolver solver, Solutions sols) 
    {
      return solver.Eval(this, sols);
    }

    public override bool IsURI { get { return true; } }
    public override bool IsAtom { get { return true; } }
    public override bool IsGround { get { return true; } }
    public override IURITerm AsURI() { return this; }   		
	 	
    /**
   	 * The URI to represent.
   	 * @return the URI
   	 */
    public String URI 
	 {
	   get { return uri; }
	 }

   public override int GetHashCode() 
   {
      if (-1 == hashCode) 
		{
        hashCode = uri.GetHashCode();
       }
     return hashCode;
   }

   public override bool Equals(Object obj) 
   {
     if (obj == null) 
	  {
        return false;
      }

      if (this == obj) 
	  {
        return true;
      }

      // Any IURITerm matches when its URI text is equal, so from this side a different
      // implementation with the same URI compares equal.
      if (obj is IURITerm) 
	  {
        IURITerm ut = (IURITerm) obj;
        return uri.Equals(ut.URI);
      } 
	  else 
	  {
        return false;
      }                 
   }
      
   public override string ToString() 
   {
     return uri;
   }
	}
}
