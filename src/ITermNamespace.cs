namespace ESRI.ArcGIS.MetadataTranslator
{
  /// <summary>
  /// The type definitions of one namespace.
  /// </summary>
  public interface ITermNamespace
  {
    /// <summary>
    /// Adds a type definition; false when it is already there.
    /// </summary>
    bool Add(TypeDef termDef);
  }
}
