namespace ESRI.ArcGIS.MetadataTranslator.Model
{
	/// <summary>
	/// Summary description for INumberTerm.
	/// </summary>
  public interface INumberTerm : ILiteralTerm
  {
    /// <summary>
    /// Numeric views of the same number.
    /// </summary>
    int ToInt();
    long ToLong();
    double ToDouble();
  }
}
