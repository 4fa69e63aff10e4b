/*
 * Tests the level filter of the logs made by LogFactory and the solver trace written by TracerLog.
 * Each test calls LogCapture.Take first to discard earlier output, then reads what its own calls
 * wrote. The global level is reset to INFO in finally so that later tests see the default.
 */
using ESRI.ArcGIS.MetadataTranslator;
using Xunit;

public class LoggingTests
{
    [Fact]
    public void WritesOnlyMessagesAtOrAboveTheLevel()
    {
        ILog log = LogFactory.CreateLog("levels");
        LogCapture.Take();
        try
        {
            LogFactory.SetLogLevel("WARN");
            Assert.False(log.IsInfoEnabled);
            Assert.True(log.IsErrorEnabled);
            log.Info("hidden");
            log.Warn("shown");
            // The expected output shows that an unknown level name leaves WARN in force.
            LogFactory.SetLogLevel("nonsense");
            // A numeric event level of 7 is expected to be written as an ERROR line prefixed with
            // "[Level:7]".
            LogFactory.Event(7, log, "odd");
            // Carriage returns are stripped so the comparison holds under either newline
            // convention.
            Assert.Equal("[WARN] - levels - shown\n[ERROR] - levels - [Level:7] odd\n", LogCapture.Take().Replace("\r", ""));
        }
        finally
        {
            LogFactory.Level = LogFactory.LEVEL_INFO;
        }
        // A wrapped log with an explicit level is expected to be named after the wrapped type and
        // that level.
        Assert.Equal("DelegateLog:3", LogFactory.CreateLog(new DelegateLog("x"), 3).Name);
    }

    [Fact]
    public void TracerLogWritesTheSolversPorts()
    {
        IModel model = Clauses.Model("e:parent(e:tom, e:bob)");
        model.Tracer = new TracerLog(LogFactory.CreateLog("tracer"));
        LogCapture.Take();
        try
        {
            LogFactory.Level = LogFactory.LEVEL_TRACE;
            Clauses.Query(model, "e:parent(e:tom, v:c), s:ground(v:c)");
        }
        finally
        {
            LogFactory.Level = LogFactory.LEVEL_INFO;
        }
        string text = LogCapture.Take();
        Assert.Contains("[TRACE] - tracer - Call: e:parent(e:tom, e:bob)", text);
        Assert.Contains("[TRACE] - tracer - Exit: e:parent(e:tom, e:bob)", text);
        Assert.Contains("[TRACE] - tracer - Exit: s:ground(e:bob)", text);
    }
}
