namespace ESRI.ArcGIS.MetadataTranslator.Model
{
	/// <summary>
	/// Represents the syntactic denotation of a logical term in the logic. 
  /// Variables are different within rules.<para> 
	/// Currently the syntax defines two forms of variables.  One begins with "?"
  /// and the others begin with "$". 
  /// One example is shown here:<para>
  /// ?v1 
  /// </para>
	/// </summary>
	public interface IVarTerm : ITerm, IAtom
	{
    /// <summary>
    /// The label without its "?" or "$" prefix.
    /// </summary>
    string VariableLabel { get; }
    /// <summary>
    /// True for the anonymous variable "_".
    /// </summary>
    bool IsAny { get; }
	}
}
