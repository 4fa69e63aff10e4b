/*
 * A named ILog that neither filters nor writes anything itself. Each level method passes a fixed
 * level constant, itself and the message to LogFactory.Event. Each IsXxxEnabled property reads
 * LogFactory's static level, so every instance shares one threshold and one set of appenders.
 */
namespace ESRI.ArcGIS.MetadataTranslator {
 
public class DelegateLog : ILog {
    private string name;

    /// <summary>
    /// The name is only stored; appenders print it between the level tag and the message, e.g.
    /// "[INFO] - TermFactory - text".
    /// </summary>
    public DelegateLog(string name) {
        this.name = name;
    }

     
    public string Name {
        get { return name; }
    }

#region ILog Members

     
    public void Error(string msg) {
        LogFactory.Event(LogFactory.LEVEL_ERROR, this, msg);
    }

     
    public void Warn(string msg) {
        LogFactory.Event(LogFactory.LEVEL_WARN, this, msg);
    }
     
    public void Info(string msg) {
        LogFactory.Event(LogFactory.LEVEL_INFO, this, msg);
    }

     
    public void Debug(string msg) {
        LogFactory.Event(LogFactory.LEVEL_DEBUG, this, msg);
    }

     
    public void Trace(string msg) {
        LogFactory.Event(LogFactory.LEVEL_TRACE, this, msg);
    }

     
    public bool IsErrorEnabled {
        get { return LogFactory.IsErrorEnabled; }
    }

     
    public bool IsWarnEnabled {
        get { return LogFactory.IsWarnEnabled; }
    }

     
    public bool IsInfoEnabled {
        get { return LogFactory.IsInfoEnabled; }
    }

     
    public bool IsDebugEnabled {
        get { return LogFactory.IsDebugEnabled; }
    }

     
    public bool IsTraceEnabled {
        get { return LogFactory.IsTraceEnabled; }
    }

#endregion

}
}
