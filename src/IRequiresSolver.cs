namespace ESRI.ArcGIS.MetadataTranslator
{
  /// <summary>
  /// Implemented by objects that need a solver to work.
  /// </summary>
  public interface IRequiresSolver
  {
    /// <summary>
    /// The solver that the object uses to do its work.
    /// </summary>
    ISolver Solver { get; set; }
  }
}
