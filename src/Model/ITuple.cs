namespace ESRI.ArcGIS.MetadataTranslator.Model
{
  /// <summary>
  /// A heterogeneous container of terms, written {a, b}.
  /// </summary>
  public interface ITuple : ITerm, ITermContainer
  {
  }
}
