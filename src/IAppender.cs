namespace ESRI.ArcGIS.MetadataTranslator
{
  /// <summary>
  /// Receives log messages of each level on behalf of a log.
  /// </summary>
  public interface IAppender
  {
    /// <summary>
    /// One method per level; each receives the log that issued the message.
    /// </summary>
    void Error(ILog log, string msg);
    void Warn(ILog log, string msg);
    void Info(ILog log, string msg);
    void Debug(ILog log, string msg);
    void Trace(ILog log, string msg);
  }
}
