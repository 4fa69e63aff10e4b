namespace ESRI.ArcGIS.MetadataTranslator.Model
{
  /// <summary>
  /// A term with no members: literals, numbers, URIs, QNames and variables.
  /// </summary>
  public interface IAtom : ITerm
  {
  }
}
