/*
 * Keeps the settings and the fireplace list as indented JSON files in the app data folder. Init
 * must run first: it stores the error handler and loads the settings, replacing the default
 * instance. Each settings property change calls SaveSettings, which rewrites the whole file and
 * raises SettingsSaved only if the write succeeds. Fireplaces are read from disk on every access
 * and written through a resolver that keeps only IStoredFp's properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.EventArguments;
using Xamarin.Essentials;

namespace NorvaTro.Gfp.Services
{
    /// <summary>
    /// Keeps the app's settings and its known fireplaces as JSON files in the app's data folder,
    /// so they survive a restart. A settings change is saved at once and then told through
    /// SettingsSaved (with the property's name); failures go to the handler given to Init.
    /// </summary>
    public static class GfpStorage
    {
        const string SETTINGS_FILE = "settings.json";
        const string FIREPLACES_FILE = "fireplaces.json";

        static EventHandler<ServicesErrorCodeEventArgs> onError;

        public static event EventHandler SettingsSaved;

        public static GfpSettings Settings { get; private set; } = new GfpSettings();

        /// <summary>
        /// The known fireplaces as last saved.
        /// </summary>
        public static IEnumerable<StoredFp> Fireplaces => Read<List<StoredFp>>(FIREPLACES_FILE, new StoredFpResolver()) ?? new List<StoredFp>();

        public static void Init(EventHandler<ServicesErrorCodeEventArgs> onErrorHandler)
        {
            onError = onErrorHandler;
            // A missing, empty or unreadable file gives fresh defaults after the error is
            // reported. Json.NET fills the marked fields directly, so no setter runs and loading
            // causes no save.
            Settings = Read<GfpSettings>(SETTINGS_FILE, null) ?? new GfpSettings();
        }

        public static void SaveFireplace(IEnumerable<StoredFp> fireplaces)
        {
            // The sequence is turned into a list first, so it is enumerated once and stored in the
            // List shape that Fireplaces reads back.
            Write(FIREPLACES_FILE, fireplaces.ToList(), new StoredFpResolver());
        }

        internal static void SaveSettings(string propertyName)
        {
            if (Write(SETTINGS_FILE, Settings, null))
            {
                // The sender is the settings object, and the arguments carry the changed
                // property's name for listeners.
                SettingsSaved?.Invoke(Settings, new PropertyChangedEventArgs(propertyName));
            }
        }

        static string PathOf(string file) => Path.Combine(FileSystem.AppDataDirectory, file);

        static T Read<T>(string file, IContractResolver resolver) where T : class
        {
            try
            {
                // A missing file is treated like an empty one, so both are reported as FileEmpty
                // instead of throwing.
                string json = File.Exists(PathOf(file)) ? File.ReadAllText(PathOf(file)) : string.Empty;
                if (string.IsNullOrWhiteSpace(json))
                {
                    InvokeOnError(ErrorCode.FileEmpty, $"{file} is leeg.");
                    return null;
                }
                return JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings { ContractResolver = resolver ?? new DefaultContractResolver() });
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException)
            {
                InvokeOnError(ErrorCode.SelectFailed, $"{file}: {e.Message}");
                return null;
            }
        }

        static bool Write(string file, object value, IContractResolver resolver)
        {
            try
            {
                // This does nothing if the folder already exists, and it ensures the first save
                // can create the file.
                Directory.CreateDirectory(FileSystem.AppDataDirectory);
                string json = JsonConvert.SerializeObject(value, Formatting.Indented, new JsonSerializerSettings { ContractResolver = resolver ?? new DefaultContractResolver() });
                File.WriteAllText(PathOf(file), json);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                InvokeOnError(ErrorCode.UpdateFailed, $"{file}: {e.Message}");
                return false;
            }
        }

        static void InvokeOnError(ErrorCode errorCode, string message)
        {
            // The sender is null because the class is static. Errors raised before Init are
            // dropped.
            onError?.Invoke(null, new ServicesErrorCodeEventArgs(errorCode, message));
        }

        /// <summary>
        /// Stores a fireplace by the properties of <see cref="IStoredFp"/>; StoredFp's own
        /// [DataContract] names no members.
        /// </summary>
        class StoredFpResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                // OptOut is passed so that every public member is considered despite StoredFp's
                // member-less data contract. The list is then cut to members whose name is a
                // property of IStoredFp.
                return base.CreateProperties(type, MemberSerialization.OptOut)
                           .Where(x => typeof(IStoredFp).GetProperty(x.UnderlyingName) != null)
                           .ToList();
            }
        }
    }
}
