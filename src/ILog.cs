namespace ESRI.ArcGIS.MetadataTranslator
{
  /// <summary>
  /// Named log with a switch for each level.
  /// </summary>
  public interface ILog
  {
    /// <summary>
    /// Each message method goes with a switch below that tells whether that level is enabled.
    /// </summary>
    void Error(string msg);
    void Warn(string msg);
    void Info(string msg);
    void Debug(string msg);
    void Trace(string msg);

    string Name { get; }
    bool IsErrorEnabled { get; }
    bool IsWarnEnabled { get; }
    bool IsInfoEnabled { get; }
    bool IsDebugEnabled { get; }
    bool IsTraceEnabled { get; }
  }
}
