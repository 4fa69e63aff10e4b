using static ESRI.ArcGIS.MetadataTranslator.Parser.MetaParser;
using static ESRI.ArcGIS.MetadataTranslator.Parser.Scanner;

namespace ESRI.ArcGIS.MetadataTranslator.IO
{
  /// <summary>
  /// Handles errors raised while assertions are read.
  /// </summary>
  public interface IAssertionReaderErrorHandler
  {
    /// <summary>
    /// Each handler returns a bool that answers the error reported to it.
    /// </summary>
    bool ScannerError(ScanException ex);
    bool ParseError(ParseException ex);
    bool DirectiveError(string message);
    bool Error(string message);
  }
}
