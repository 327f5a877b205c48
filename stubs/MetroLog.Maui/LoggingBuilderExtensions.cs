// Stand-in for MetroLog.MicrosoftExtensions' ILoggingBuilder extensions (AddInMemoryLogger, AddStreamingFileLogger).
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace MetroLog.MicrosoftExtensions
{
    public static class LoggingBuilderExtensions
    {
        public static ILoggingBuilder AddInMemoryLogger(this ILoggingBuilder builder, Action<InMemoryLoggerOptions> configure)
        {
            var options = new InMemoryLoggerOptions();
            configure(options);
            builder.AddProvider(new InMemoryLoggerProvider(options));
            builder.AddFilter<InMemoryLoggerProvider>(null, options.MinLevel);
            return builder;
        }

        public static ILoggingBuilder AddStreamingFileLogger(this ILoggingBuilder builder, Action<StreamingFileLoggerOptions> configure)
        {
            var options = new StreamingFileLoggerOptions();
            configure(options);
            builder.Services.AddSingleton<ILoggerProvider>(_ => new StreamingFileLoggerProvider(options));
            builder.AddFilter<StreamingFileLoggerProvider>(null, options.MinLevel);
            return builder;
        }
    }
}
