namespace ESRI.ArcGIS.MetadataTranslator
{
  /// <summary>
  /// Allows relations to be added to the logic.
  /// </summary>
  public interface IExtendLogic
  {
    /// <summary>
    /// Adds a relation described by a type definition.
    /// </summary>
    void AddRelation(TypeDef typeDef);
  }
}
