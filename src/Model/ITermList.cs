namespace ESRI.ArcGIS.MetadataTranslator.Model
{
  /// <summary>
  /// A homogeneous container of terms, written [a, b].
  /// </summary>
  public interface ITermList : ITerm, ITermContainer
  {
  }
}
