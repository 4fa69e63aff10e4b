/*
 * Represents a name term made of a namespace and a label, whose identity is their concatenated
 * URI. The optional prefixed form is kept only for printing, and evaluation is delegated to the
 * solver.
 */
using System;

namespace ESRI.ArcGIS.MetadataTranslator.Model.Impl
{
	/// <summary>
	/// Summary description for QNameTerm.
	/// </summary>
	public class QNameTerm : AbstractTerm, IQNameTerm {

		public QNameTerm(string ns, string label) : this(ns, label, null) {}
		public QNameTerm(string label) : this("", label, null) {}

		/// <summary>
		/// A null namespace becomes empty, so the URI is just the label; for ns "a/" and label "b"
		/// the URI is "a/b".
		/// </summary>
		public QNameTerm(string ns, string label, string qname) {
			if (ns == null) { 
				ns = "";
			}
			this.ns = ns;
			this.label = label;
			this.qname = qname;
			this.uri = ns+label;
		}

		#region Implement ICloneable Interface

		public override object Clone() {
			return new QNameTerm(ns, label, qname);
		}

		#endregion
 
		#region Implement IExpression interface 

		public override void Visit(IExpressionVisitor visitor) {
			visitor.VisitQName(this);
		}

		#endregion
		
		#region Implement IPredicate interface 
		
		public override bool Eval(ISolver solver, Solutions sols) {
			return solver.Eval(this, sols);
		}
		#endregion

		#region Implement ITerm interface 

		public override bool IsURI {
			get {				
				return true;
			}
		}

		public override bool IsQName {
			get {				
				return true;
			}
		}

		public override bool IsAtom {
			get {
				return true;
			}
		}

		public override bool IsGround {
			get {				
				return true;
			}
		}

		#endregion 
		
		#region Implement IQNameTerm interface 

		public override IURITerm AsURI() { 
			return this;
		}

		public override IQNameTerm AsQName() { 
			return this;
		}

		public string Namespace {
			get {				
				return ns;
			}			
		}

		public string Label {
			get {				
				return label;
			}			
		}

		public string QName {
			get {				
				return qname;
			}			
		}
		
		public string URI {
			get {				
				return uri;
			}			
		}
		
		#endregion
		#region Implements Object

		/// <summary>
		/// Hash of the URI, computed on the first call and cached with -1 as the not-yet-computed
		/// mark, which keeps it consistent with Equals.
		/// </summary>
		public override int GetHashCode() {
			if (this.hashCode == -1) {
				this.hashCode = this.uri.GetHashCode();
			}
			return hashCode;
		}

		/// <summary>
		/// Compares URIs with any IURITerm, not only QNameTerm, so the splits ("ab","c") and
		/// ("a","bc") are equal.
		/// </summary>
		public override bool Equals(object obj) {
			if (obj == null) return false;
			if (this == obj) return true;
			if (obj is IURITerm) {
				IURITerm other = (IURITerm) obj;
				return this.uri.Equals(other.URI);
			} else {
				return false;
			}
		}

		/// <summary>
		/// Prefers the qname given at construction; without one, namespace "a/" and label "b" print
		/// as "[a/]b".
		/// </summary>
		public override string ToString() { 
			if (qname != null) {
				return qname;
			} else { 
				return "["+ns+"]"+label;
			}
		}
		#endregion

		#region Private Members

		private string ns;
		private string label;
		private string qname;
		private string uri;
		private int hashCode = -1;		


		#endregion
	}
}
