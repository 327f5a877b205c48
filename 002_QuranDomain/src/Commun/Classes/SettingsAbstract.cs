using Microsoft.Extensions.Logging;
using System.Text;
using System.Text.Json;

namespace Quran.Domain.Commun.Classes;

/// <summary>
/// Stores string key/value pairs as a flat JSON object in LocalApplicationData. The derived class
/// gives FileName and the seed data.
/// </summary>
public abstract class SettingsAbstract
{
    /// <summary>
    /// Allows caller to write / thest logs
    /// </summary>
    public ILogger<SettingsAbstract> Logger { get; set; }

    /// <summary>
    /// dictionary of the data in the file
    /// </summary>
    protected Dictionary<string, string> Data = new Dictionary<string, string>();

    /// <summary>
    /// App-specific directory for storing data
    /// from LocalApplicationData
    /// </summary>
    protected string AppFolder;

    /// <summary>
    /// Full path to the json file 
    /// </summary>
    protected string FilePath;

    /// <summary>
    /// Filename with .json of the database file; this is provided by the derived class.
    /// </summary>
    protected abstract string FileName { get; }

    /// <summary>
    /// This method needs to be overridden by the derived class to start up the initial data.
    /// </summary>
    protected abstract void SeedInitialData();


    /// <summary>
    /// Constructor sets up the pathname
    /// for storage and tries to load. If the file does not exist, seed and save.
    /// </summary>
    public SettingsAbstract(ILogger<SettingsAbstract> logger)
    {
        Logger = logger;
        AppFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        // Calls the abstract FileName and SeedInitialData before the derived constructor has run,
        // so they must not rely on the derived class's own fields.
        Init();
    }


    /// <summary>
    /// Retrieve the value of the pair by key. 
    /// </summary>
    /// <returns>Value related to the key</returns>
    public string GetValueOf(string key)
    {
        // Treats an empty dictionary as not loaded and reads the file again; a file that really is
        // empty is therefore read on every call.
        if (Data.Count == 0)
            Load();

        if (Data.TryGetValue(key, out string? value))
            return value;

        // A missing key gives "", not null, so a stored empty value cannot be told apart from an
        // absent one.
        return "";
    }

    /// <summary>
    /// Set value of a key or add a new pair key->value
    /// </summary>
    public void SetValueOf(string key, string value)
    {
        if (Data.Count == 0)
            Load();

        if (!Data.ContainsKey(key))
            Data.Add(key, value);
        else
            Data[key] = value;

        // Every set rewrites the whole file at once; there is no batching.
        Save();

    }

    /// <summary>
    /// Run Load() if the file exists; otherwise
    /// call the derived class's
    /// provided SeedInitialData() and then Save().
    /// </summary>
    public void Init()
    {
        FilePath = Path.Combine(AppFolder, FileName);

        // The first run seeds and writes the file; after that, the file is the source of truth and
        // the seed is not merged in.
        if (!File.Exists(FilePath))
        {
            SeedInitialData();
            Save();
        }
        else
            Load();

    }

    /// <summary>
    /// Save the database to disk. 
    /// </summary>
    public void Save()
    {
        string jsonString = JsonSerializer.Serialize(Data);

        // File.Create truncates the file first, so a failure during the write can leave it empty
        // or cut short.
        using (FileStream fs = File.Create(FilePath))
        {
            // UTF8Encoding(true) only controls whether a BOM is offered through GetPreamble;
            // GetBytes writes no BOM.
            Byte[] info = new UTF8Encoding(true).GetBytes(jsonString);
            fs.Write(info, 0, info.Length);
        }
    }


    /// <summary>
    /// Load the json file from the computer.
    /// </summary>
    public void Load()
    {
        Logger.LogInformation("Loading values from " + FileName + " is started.");


        // Malformed JSON throws JsonException; the JSON literal null gives null and is handled
        // below.
        Dictionary<string, string>? tempData = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath));

        if (tempData == null)
            throw new FormatException(this.GetType().Name + ".json");

        // The old dictionary is replaced as a whole, so keys that are not in the file are lost.
        Data = tempData;

        Logger.LogInformation($"Loading stored values from {FileName} is finished count:{Data.Count}");

    }

}
