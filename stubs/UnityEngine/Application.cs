// Stand-in for Unity's Application, SystemInfo, Handheld and PlayerPrefs: the game's folders
// (Assets found from the current directory, saved data under $GAME_DATA_DIR or the user's home), a
// device id kept on disk, the phone's vibration, and preferences kept in playerprefs.json, written
// on every change.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string s_DataPath;

        // The first Assets folder found walking up from the current directory.
        public static string dataPath
        {
            get
            {
                if (s_DataPath != null) return s_DataPath;
                for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return s_DataPath = Path.Combine(d.FullName, "Assets");
                return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
            }
        }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tankgame");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string productName { get { return "TankGame"; } }
        // The phone's network (Android.AndroidPhone.online), as Wi-Fi.
        public static NetworkReachability internetReachability
        {
            get { return Android.AndroidPhone.online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }
    }

    public static class Handheld
    {
        public static void Vibrate() { Android.AndroidPhone.vibrations++; }
    }

    public static class SystemInfo
    {
        // A random id made on the first run and kept in the saved-data folder.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device_id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }
        // As on Android: the phone's manufacturer and model (Android.AndroidPhone.model).
        public static string deviceModel { get { return Android.AndroidPhone.model; } }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
        // Read from the file on first use.
        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                    s_Values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : null;
                return s_Values ?? (s_Values = new Dictionary<string, string>());
            }
        }
        static void Write() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented)); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Write();
        }
        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }
    }
}
