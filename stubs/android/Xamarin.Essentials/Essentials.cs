// Stand-in for Xamarin.Essentials on Android: the members the app calls, with SecureStorage
// kept in a file in the phone's data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using Android.App;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>Nothing to set up: SecureStorage finds its folder through Application.Context.</summary>
        public static void Init(Activity activity, Bundle bundle)
        {
        }
    }

    public static class SecureStorage
    {
        static string StoreFile => Path.Combine(Application.Context.FilesDir.AbsolutePath, "SecureStorage.json");

        static Dictionary<string, string> Load()
        {
            return File.Exists(StoreFile)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(StoreFile))
                : new Dictionary<string, string>();
        }

        public static Task<string> GetAsync(string key)
        {
            return Task.FromResult(Load().TryGetValue(key, out var value) ? value : null);
        }

        public static Task SetAsync(string key, string value)
        {
            var values = Load();
            values[key] = value;
            File.WriteAllText(StoreFile, JsonSerializer.Serialize(values));
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            var values = Load();
            var removed = values.Remove(key);
            File.WriteAllText(StoreFile, JsonSerializer.Serialize(values));
            return removed;
        }
    }
}
