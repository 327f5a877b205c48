/*
 * Copies a SQLite database embedded in the app assembly into local app data when the configured
 * database version differs from the version last recorded in app settings. It then opens one
 * connection to that file, which the repositories share. The constructor does the copy before it
 * opens the connection, then makes sure each mapped table exists. AudioBaseUrl comes from the same
 * "MauiAppSettings" configuration section as the version.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using QuranMauiApp.Commun.Classes;
using QuranMauiApp.Models;
using SQLite;
using System.Reflection;

namespace QuranMauiApp.Data
{
    public class DbManager
    {
        public string DbPath { get; } = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuranDB.db");
        /// <summary>
        /// The single connection used by every repository that receives this instance; it is set
        /// once in the constructor.
        /// </summary>
        public SQLiteConnection Database;
        private string currentDBVersion;

        private readonly AppSettings appSettings;
        private readonly ILogger<DbManager> logger;
        private readonly IConfiguration configuration;
        public string AudioBaseUrl { get; }

        public DbManager(AppSettings appSettings, ILogger<DbManager> logger, IConfiguration configuration)
        {
            this.configuration = configuration;
            this.logger = logger;
            this.appSettings = appSettings;
            logger.LogInformation("DbManager is started.");
            // This must run before the connection is opened, because it may delete and rewrite the
            // file at DbPath.
            SetLocalDatabase();
            Database = new SQLiteConnection(DbPath, storeDateTimeAsTicks: true);
            // CreateTable creates a table only when it is missing, so the rows copied from the
            // bundled file are kept.
            Database.CreateTable<WordDTOdb>(CreateFlags.None);
            Database.CreateTable<QuranPageDTOdb>(CreateFlags.None);
            Database.CreateTable<QuranPageContentDTOdb>(CreateFlags.None);
            Database.CreateTable<MushafDTOdb>(CreateFlags.None);
            Database.CreateTable<SuraBaseDTOdb>(CreateFlags.None);
            Database.CreateTable<SuraDTOdb>(CreateFlags.None);
            Database.CreateTable<AyaDTOdb>(CreateFlags.None);
            Database.CreateTable<AyaAudioDTOdb>(CreateFlags.None);

            // Recitor
            Database.CreateTable<RecitorDTOdb>(CreateFlags.None);

            AudioBaseUrl = configuration.GetRequiredSection("MauiAppSettings").Get<MauiAppSettings>().AudioBaseUrl;

        }


        /// <summary>
        /// Compares the configured CurrentDBVersion with the one saved in app settings and replaces
        /// the local file only when they differ. It returns early after a copy.
        /// </summary>
        public void SetLocalDatabase()
        {
            var mauiAppSettings = configuration.GetRequiredSection("MauiAppSettings").Get<MauiAppSettings>();

            currentDBVersion = mauiAppSettings.CurrentDBVersion;

            Assembly assembly = typeof(App).GetTypeInfo().Assembly;
            const string resourceName = "QuranMauiApp.Data.app.db";
            using (Stream input = assembly.GetManifestResourceStream(resourceName))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    var savedDbVersion = appSettings.GetValueOf("CurrentDBVersion");
                    logger.LogInformation("DbPath: " + DbPath + " ");
                    // Example: nothing saved yet, or saved "2" with configured "3", both replace
                    // the file. Saved "3" with configured "3" keeps the existing file and its
                    // data.
                    if (savedDbVersion == "" || savedDbVersion != currentDBVersion)
                    {
                        logger.LogInformation("New db version is detected " + currentDBVersion);
                        logger.LogInformation("Upgrade db from " + savedDbVersion + " to " + currentDBVersion);
                        // Delete for updating
                        if (File.Exists(DbPath))
                        {
                            File.Delete(DbPath);
                        }
                        // The whole embedded resource is read into memory before it is written out
                        // in one call.
                        input.CopyTo(ms);
                        File.WriteAllBytes(DbPath, ms.ToArray());
                        // The new version is recorded only after the file is written, so if the
                        // write throws, the next start tries the copy again.
                        appSettings.SetValueOf("CurrentDBVersion", currentDBVersion);

                        logger.LogInformation("New db " + currentDBVersion + " has been saved to local storage.");
                        return;
                    }
                    logger.LogInformation("Same db version " + currentDBVersion + " no need to store db.");
                }
            }
        }
    }
}
