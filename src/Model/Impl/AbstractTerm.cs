/*
 * Holds the source location shared by all terms and leaves cloning, visiting and solving to each
 * concrete term. Callers test a term's kind with an Is property before calling the matching As
 * method.
 */
using ESRI.ArcGIS.MetadataTranslator.Parser;

namespace ESRI.ArcGIS.MetadataTranslator.Model.Impl
{
	/// <summary>
	/// Base of every term: each kind test answers false and each As method null, so a subclass
	/// overrides only what it is. The parser sets the source location.
	/// </summary>
	public abstract class AbstractTerm : ITerm, ILocatable
	{
		/// <summary>
		/// Null when the term was built with the parameterless constructor and no location was set
		/// afterwards.
		/// </summary>
		private Location location;

		protected AbstractTerm() {
		}

		protected AbstractTerm(Location location) {
			this.location = location;
		}

		public Location Location { get { return location; } set { location = value; } }

		public abstract object Clone();

		public abstract void Visit(IExpressionVisitor visitor);

		public abstract bool Eval(ISolver solver, Solutions sols);

		public virtual bool IsTuple { get { return false; } }
		public virtual bool IsURI { get { return false; } }
		public virtual bool IsQName { get { return false; } }
		public virtual bool IsNumber { get { return false; } }
		public virtual bool IsLiteral { get { return false; } }
		public virtual bool IsAtom { get { return false; } }
		public virtual bool IsStruct { get { return false; } }
		public virtual bool IsList { get { return false; } }
		/// <summary>
		/// A term kind that can be ground must override this. Otherwise it reports itself as not
		/// ground.
		/// </summary>
		public virtual bool IsGround { get { return false; } }
		public virtual bool IsVariable { get { return false; } }

		/// <summary>
		/// Check IsVariable first: on any other kind this returns null, so reading VariableLabel
		/// from it throws NullReferenceException.
		/// </summary>
		public virtual IVarTerm AsVariable() { return null; }
		public virtual ILiteralTerm AsLiteral() { return null; }
		public virtual INumberTerm AsNumber() { return null; }
		public virtual IURITerm AsURI() { return null; }
		public virtual IQNameTerm AsQName() { return null; }
		public virtual IStruct AsStruct() { return null; }
		public virtual ITermList AsList() { return null; }
		public virtual ITuple AsTuple() { return null; }
	}
}
