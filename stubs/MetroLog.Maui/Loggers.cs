// Stand-in for MetroLog's in-memory and streaming-file targets, as Microsoft.Extensions.Logging providers.
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Storage;

namespace MetroLog
{
    /// <summary>
    /// Writes each line within MinLevel..MaxLevel to its sink; the sinks are below.
    /// </summary>
    public abstract class LineLoggerProvider : ILoggerProvider
    {
        readonly LoggerOptions options;

        protected LineLoggerProvider(LoggerOptions options) => this.options = options;

        protected abstract void Write(string line);

        public ILogger CreateLogger(string categoryName) => new LineLogger(this, categoryName);

        public void Dispose()
        {
        }

        class LineLogger : ILogger
        {
            readonly LineLoggerProvider provider;
            readonly string category;

            public LineLogger(LineLoggerProvider provider, string category)
            {
                this.provider = provider;
                this.category = category;
            }

            public IDisposable BeginScope<TState>(TState state) where TState : notnull => null;

            public bool IsEnabled(LogLevel logLevel) =>
                logLevel >= provider.options.MinLevel && logLevel <= provider.options.MaxLevel;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                if (!IsEnabled(logLevel))
                    return;
                provider.Write($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}|{logLevel}|{category}|{formatter(state, exception)}"
                    + (exception is null ? "" : " " + exception));
            }
        }
    }

    /// <summary>
    /// Keeps the last MaxLines lines in memory.
    /// </summary>
    public class InMemoryLoggerProvider : LineLoggerProvider
    {
        readonly int maxLines;
        readonly Queue<string> lines = new Queue<string>();

        public InMemoryLoggerProvider(InMemoryLoggerOptions options) : base(options) => maxLines = options.MaxLines;

        protected override void Write(string line)
        {
            lock (lines)
            {
                lines.Enqueue(line);
                while (lines.Count > maxLines)
                    lines.Dequeue();
            }
        }
    }

    /// <summary>
    /// Appends lines to a dated log file in the app's data folder.
    /// </summary>
    public class StreamingFileLoggerProvider : LineLoggerProvider
    {
        readonly string path;

        public StreamingFileLoggerProvider(StreamingFileLoggerOptions options) : base(options)
        {
            var folder = Path.Combine(FileSystem.Current.AppDataDirectory, "MetroLogs");
            Directory.CreateDirectory(folder);
            path = Path.Combine(folder, $"Log - {DateTime.Now:yyyyMMdd}.log");
        }

        protected override void Write(string line)
        {
            lock (this)
                File.AppendAllText(path, line + Environment.NewLine);
        }
    }
}
