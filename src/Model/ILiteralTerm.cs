namespace ESRI.ArcGIS.MetadataTranslator.Model
{
  /// <summary>
  /// Defines an API for literals, which are alphanumeric terms.  A literal represents
  /// the elements of the terminal vocabulary of the logic program.
  /// </summary>
	public interface  ILiteralTerm : IAtom
	{
    /// <summary>
    /// The literal text of the term.
    /// </summary>
    string Literal { get; }
	}
}
