namespace ESRI.ArcGIS.MetadataTranslator
{
  /// <summary>
  /// Something a solver tracer may be told about at each port; it has no members.
  /// </summary>
  public interface ITraceable
  {
  }
}
