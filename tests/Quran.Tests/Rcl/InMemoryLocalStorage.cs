using System.Text.Json;
using Blazored.LocalStorage;

namespace Quran.Tests.Rcl;

/// <summary>
/// Browser local storage kept in a dictionary. Like Blazored, values are stored as JSON, and a
/// string read of a value that is not a JSON string (such as a stored int) gives the raw text.
/// </summary>
public class InMemoryLocalStorage : ILocalStorageService
{
    public Dictionary<string, string> Items { get; } = new();

    public event EventHandler<ChangingEventArgs> Changing { add { } remove { } }
    public event EventHandler<ChangedEventArgs> Changed { add { } remove { } }

    public ValueTask<T> GetItemAsync<T>(string key, CancellationToken cancellationToken = default)
    {
        if (!Items.TryGetValue(key, out var json)) return ValueTask.FromResult<T>(default);
        try
        {
            return ValueTask.FromResult(JsonSerializer.Deserialize<T>(json));
        }
        catch (JsonException) when (typeof(T) == typeof(string))
        {
            return ValueTask.FromResult((T)(object)json);
        }
    }

    public ValueTask SetItemAsync<T>(string key, T data, CancellationToken cancellationToken = default)
    {
        Items[key] = JsonSerializer.Serialize(data);
        return ValueTask.CompletedTask;
    }

    // The managers use only the two typed calls above.
    public ValueTask<string> GetItemAsStringAsync(string key, CancellationToken cancellationToken = default) => throw new NotSupportedException();
    public ValueTask SetItemAsStringAsync(string key, string data, CancellationToken cancellationToken = default) => throw new NotSupportedException();
    public ValueTask ClearAsync(CancellationToken cancellationToken = default) => throw new NotSupportedException();
    public ValueTask RemoveItemAsync(string key, CancellationToken cancellationToken = default) => throw new NotSupportedException();
    public ValueTask RemoveItemsAsync(IEnumerable<string> keys, CancellationToken cancellationToken = default) => throw new NotSupportedException();
    public ValueTask<string> KeyAsync(int index, CancellationToken cancellationToken = default) => throw new NotSupportedException();
    public ValueTask<IEnumerable<string>> KeysAsync(CancellationToken cancellationToken = default) => throw new NotSupportedException();
    public ValueTask<bool> ContainKeyAsync(string key, CancellationToken cancellationToken = default) => throw new NotSupportedException();
    public ValueTask<int> LengthAsync(CancellationToken cancellationToken = default) => throw new NotSupportedException();
}
