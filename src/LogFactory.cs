/*
 * Static logging hub holding one global level and a list of appenders. DelegateLog instances from
 * CreateLog send every call to Event, which drops events below the level and dispatches the rest
 * to the matching method of each registered appender. WriterAppender checks the level again and
 * writes one line per message to its TextWriter. Nothing is written until ConfigureAppender has
 * registered a writer, and each registered writer receives every event that passes.
 */
using System.Collections;
using System.IO;

namespace ESRI.ArcGIS.MetadataTranslator {
public class LogFactory {
    /// <summary>
    /// Lower values are more verbose. A level is enabled when its constant is at least the current
    /// level, so the default INFO enables INFO, WARN and ERROR but not DEBUG or TRACE.
    /// </summary>
    public const int LEVEL_TRACE = 0;
    public const int LEVEL_DEBUG = 1;
    public const int LEVEL_INFO = 2;
    public const int LEVEL_WARN = 3;
    public const int LEVEL_ERROR = 4;

    private LogFactory() {
    }

    /////////////////////////////////////////////////////
    private static IList appenderList = new ArrayList();

    private static int logLevel = LogFactory.LEVEL_INFO;

    /// <summary>
    /// The setter takes any int without a check; for example, 5 makes every IsXxxEnabled false.
    /// </summary>
    public static int Level {
        get { return logLevel; }
        set { logLevel = value; }
    }

    class WriterAppender : IAppender {
        private TextWriter sw;
        private const string ERROR = "[ERROR]";
        private const string WARN = "[WARN]";
        private const string INFO = "[INFO]";
        private const string DEBUG = "[DEBUG]";
        private const string TRACE = "[TRACE]";

        public WriterAppender(TextWriter sw) {
            this.sw = sw;
        }
        public void Error(ILog log, string msg) {
            if (LogFactory.IsErrorEnabled) {
                this.write(log, ERROR, msg);
            }
        }
        public void Warn(ILog log, string msg) {
            if(LogFactory.IsWarnEnabled) {
                this.write(log, WARN, msg);
            }
        }
        public void Info(ILog log, string msg) {
            if(LogFactory.IsInfoEnabled) {
                this.write(log, INFO, msg);
            }
        }
        public void Debug(ILog log, string msg) {
            if(LogFactory.IsDebugEnabled) {
                this.write(log, DEBUG, msg);
            }
        }
        public void Trace(ILog log, string msg) {
            if(LogFactory.IsTraceEnabled) {
                this.write(log, TRACE, msg);
            }
        }

        /// <summary>
        /// Writes e.g. "[WARN] - DisjunctionSolver - message" and flushes after each line. Any
        /// exception from the writer is swallowed, so a failing writer does not interrupt the code
        /// that logged.
        /// </summary>
        private void write(ILog log, string level, string msg) {
            try {
                this.sw.WriteLine(string.Format("{0} - {1} - {2}", level, log.Name, msg));
                this.sw.Flush();
            } catch(System.Exception) {
                //-- ignore any IO errors;
            }
        }
    }

     
    /// <summary>
    /// Matching ignores case. An unknown name leaves the level unchanged, and a null name throws
    /// from ToLower.
    /// </summary>
    public static void SetLogLevel(string level) {
        if ("trace".Equals(level.ToLower())) {
            logLevel = LEVEL_TRACE;
        }
         
        else if ("debug".Equals(level.ToLower())) {
            logLevel = LEVEL_DEBUG;
        }
         
        else if ("info".Equals(level.ToLower())) {
            logLevel = LEVEL_INFO;
        }
         
        else if ("warn".Equals(level.ToLower())) {
            logLevel = LEVEL_WARN;
        }
         
        else if ("error".Equals(level.ToLower())) {
            logLevel = LEVEL_ERROR;
        }
    }

     
    public static bool IsErrorEnabled {
        get { return LogFactory.LEVEL_ERROR >= logLevel; }
    }

     
    public static bool IsWarnEnabled {
        get { return LogFactory.LEVEL_WARN >= logLevel; }
    }

     
    public static bool IsInfoEnabled {
        get { return LogFactory.LEVEL_INFO >= logLevel; }
    }

     
    public static bool IsDebugEnabled {
        get { return LogFactory.LEVEL_DEBUG >= logLevel; }
    }

     
    public static bool IsTraceEnabled {
        get { return LogFactory.LEVEL_TRACE >= logLevel; }
    }

     
    public static ILog CreateLog(string name) {
        return new DelegateLog(name);
    }

     
    /// <summary>
    /// Uses the runtime type's simple name, so all instances of one class share a log name; the id
    /// overload below appends the id, giving e.g. "Foo:3".
    /// </summary>
    public static ILog CreateLog(object obj) {
        string n = obj.GetType().Name;
        return new DelegateLog(n);
    }

     
    public static ILog CreateLog(object obj, int id) {
        string n = obj.GetType().Name + ":" + id;
        return new DelegateLog(n);
    }

    public static void ConfigureAppender(TextWriter textWriter) {
        appenderList.Add(new WriterAppender(textWriter));
    }

     
    /// <summary>
    /// Levels without their own appender method, such as 7, go to Error prefixed with "[Level:7]".
    /// List entries that are not IAppender are skipped.
    /// </summary>
    public static void Event(int level, ILog log, string message) {
        if (level >= logLevel) {
            for (int i = 0; i < appenderList.Count; i++) {
                IAppender app = appenderList[i] as IAppender;
                if (app != null) {
                    if (LogFactory.LEVEL_DEBUG == level) {
                        app.Debug(log, message);
                    }
                    else if (LogFactory.LEVEL_ERROR == level) {
                        app.Error(log, message);
                    }
                    else if (LogFactory.LEVEL_INFO == level) {
                        app.Info(log, message);
                    }
                    else if (LogFactory.LEVEL_TRACE == level) {
                        app.Trace(log, message);
                    }
                     
                    else if (LogFactory.LEVEL_WARN == level) {
                        app.Warn(log, message);
                    }
                    else {
                        app.Error(log, "[Level:" + level + "] " + message);
                    }
                }
            }
        }
    }
}
}
