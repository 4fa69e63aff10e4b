using System.Xml;

namespace ESRI.ArcGIS.MetadataTranslator.IO
{
  /// <summary>
  /// Reads assertions from XML.
  /// </summary>
  public interface IXMLAssertionReader : IAssertionReader
  {
    /// <summary>
    /// Overloads that read from a loaded document or from a reader.
    /// </summary>
    void Read(XmlDocument document);
    void Read(XmlReader reader);
  }
}
