namespace ESRI.ArcGIS.MetadataTranslator.Util
{
  /// <summary>
  /// Represents a frame in which namespaces are defined.
  /// </summary>
  public interface INamespaceSupport
  {
    string LookUpNamespace(string prefix);
    /// <summary>
    /// Splits a qualified name into its parts; isAttribute tells that the name belongs to an
    /// attribute.
    /// </summary>
    string[] ProcessName(string qName, string[] parts, bool isAttribute);
    bool DeclarePrefix(string prefix, string ns);
    /// <summary>
    /// Pushes or pops a namespace frame; the two calls should be made in pairs.
    /// </summary>
    void PushContext();
    void PopContext();
  }
}
