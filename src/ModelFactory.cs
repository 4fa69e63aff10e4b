/*
 * Default IModelFactory: each call constructs a new DefaultModel or SchemaModel, the latter
 * optionally from a source string, with nothing cached.
 */
using ESRI.ArcGIS.MetadataTranslator.Schema;

namespace ESRI.ArcGIS.MetadataTranslator {
public class ModelFactory : IModelFactory {
    public ModelFactory() {
    }

     
    public IModel CreateModel() {
        return new DefaultModel();
    }

     
    public ISchemaModel CreateSchemaModel() {
        return new SchemaModel();
    }

     
    public ISchemaModel CreateSchemaModel(string source) {
        return new SchemaModel(source);
    }
}
}
