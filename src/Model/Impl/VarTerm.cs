/*
 * Represents a logic variable identified only by its label. It is never ground, compares equal to
 * any IVarTerm with the same label, prints with a leading $, and treats the label "_" as the
 * anonymous variable through IsAny. Evaluation is passed to the solver.
 */
using System;

using ESRI.ArcGIS.MetadataTranslator.Parser;

namespace ESRI.ArcGIS.MetadataTranslator.Model.Impl
{
	/// <summary>
	/// Summary description for VarTerm.
	/// </summary>
	public class VarTerm : AbstractTerm, IVarTerm
  {
  	private String varLabel;

    /// <summary>
    /// IsAny compares the label exactly with this text, so only a variable labelled "_" counts as
    /// anonymous.
    /// </summary>
    public const string ANY_LABEL = "_";
    /// <summary>
    /// Mixed into every hash so that a variable's hash differs from the hash of its bare label
    /// string; it is computed once for the type.
    /// </summary>
    private static int prefix = ("___VAR").GetHashCode();

    public VarTerm(String varLabel) 
    {
      this.varLabel = varLabel;
    }

    /// <summary>
    /// The location goes to the base class.
    /// </summary>
    public VarTerm(Location location, string varLabel) : base(location) 
    {
      this.varLabel = varLabel;
    }

    public override void Visit(IExpressionVisitor visitor) 
    {
      visitor.VisitVariable(this);
    }

    public override bool Eval(ISolver solver, Solutions sols) 
    {
      return solver.Eval(this, sols);
    }

    public override bool IsGround { get { return false; } }
    public override bool IsVariable { get { return true; } } 
    public override IVarTerm AsVariable() { return this; }
    public string VariableLabel { get { return varLabel; } }
    public bool IsAny { get { return ANY_LABEL.Equals(varLabel); } }

    public override object Clone() 
    {
      // Built with the one-argument constructor, so the clone has no location.
      return new VarTerm(varLabel);
    }

    public override string ToString()
    {
      // Label x prints as "$x", whichever prefix the variable was written with.
      return "$" + varLabel;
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

      if (obj is IVarTerm) 
      {
        IVarTerm var = (IVarTerm) obj;
        // Only labels are compared and location is ignored, so the same label at two places gives
        // equal variables.
        return varLabel.Equals(var.VariableLabel);
      } 
      else 
      {
        return false;
      }
    }

    public override int GetHashCode() 
    {
    	 return prefix ^ varLabel.GetHashCode();
    }
	}
}
