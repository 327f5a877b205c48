// Stand-in for MetroLog's logger options (MaxLines, MinLevel, MaxLevel as MauiProgram sets them).
using Microsoft.Extensions.Logging;

namespace MetroLog
{
    public class LoggerOptions
    {
        public LogLevel MinLevel { get; set; } = LogLevel.Information;
        public LogLevel MaxLevel { get; set; } = LogLevel.Critical;
    }

    public class InMemoryLoggerOptions : LoggerOptions
    {
        public int MaxLines { get; set; } = 1024;
    }

    public class StreamingFileLoggerOptions : LoggerOptions
    {
    }
}
