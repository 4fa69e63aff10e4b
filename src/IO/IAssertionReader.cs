namespace ESRI.ArcGIS.MetadataTranslator.IO
{
  /// <summary>
  /// Reads assertions from a source.
  /// </summary>
  public interface IAssertionReader
  {
    /// <summary>
    /// Reads the assertions from the named file.
    /// </summary>
    void Read(string filename);
    /// <summary>
    /// The number of assertions read.
    /// </summary>
    int Count { get; }
    IAssertionReaderErrorHandler ErrorHandler { get; set; }
    UriResolver Resolver { get; }
  }
}
