using ESRI.ArcGIS.MetadataTranslator.Schema;

namespace ESRI.ArcGIS.MetadataTranslator
{
  /// <summary>
  /// Creates models and schema models.
  /// </summary>
  public interface IModelFactory
  {
    /// <summary>
    /// Creates an ordinary model or a schema model.
    /// </summary>
    IModel CreateModel();
    ISchemaModel CreateSchemaModel();
  }
}
