// Stand-in for MetroLog's logger options (MaxLines, MinLevel, MaxLevel as MauiProgram sets them).
using Microsoft.Extensions.Logging;

namespace MetroLog
{
    public class LoggerOptions
    {
        public LogLevel MinLevel { get; set; }
        public LogLevel MaxLevel { get; set; }
    }

    public class InMemoryLoggerOptions : LoggerOptions
    {
        public int MaxLines { get; set; }
    }

    public class StreamingFileLoggerOptions : LoggerOptions
    {
    }
}
