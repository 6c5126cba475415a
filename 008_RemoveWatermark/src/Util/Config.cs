/*
 * Holds the application settings as one shared instance. The static constructor loads it from
 * config.json in the RemoveWatermark folder under the user's documents, falling back to defaults
 * when the file is absent, empty or not valid JSON. Save writes the current Instance back to the
 * same path and creates the folder first. Properties marked JsonIgnore exist only for the running
 * session.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RemoveWatermark.Util
{
    public sealed class Config : BindableBase
    {
        public static Config Instance { get; }

        static Config()
        {
            // Assigned before loading so that a JSON error, which skips the assignment below,
            // still leaves a usable default instance.
            Instance = new Config();
            var path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), @"RemoveWatermark\" + "config.json");
            if (File.Exists(path))
            {
                // The true argument lets the reader detect the encoding from a byte order mark.
                var reader = new StreamReader(path, true);
                var str = reader.ReadToEnd();
                reader.Close();
                if (!string.IsNullOrWhiteSpace(str))
                {
                    try
                    {
                        var serializeOptions = new JsonSerializerOptions
                        {
                            ReadCommentHandling = JsonCommentHandling.Skip,
                            AllowTrailingCommas = true
                        };
                        Instance = JsonSerializer.Deserialize<Config>(str, serializeOptions);
                    }
                    catch
                    {
                    }
                }
            }
            // Deserialize returns null when the file holds the JSON literal null, so a fresh
            // instance replaces it.
            if (Instance == null)
            {
                Instance = new Config();
            }
            // An empty CustomPath defaults to the same documents folder that holds the config
            // file; the default reaches disk only when Save runs.
            if (string.IsNullOrEmpty(Instance.CustomPath))
            {
                var documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                Instance.CustomPath = System.IO.Path.Combine(documentsPath, "RemoveWatermark");
            }
        }

        /// <summary>
        /// Errors in creating the folder or writing the file are swallowed, so callers get no sign
        /// that the settings were not stored.
        /// </summary>
        public static void Save()
        {
            try
            {
                var savePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"RemoveWatermark\" + "config.json");
                var directory = Path.GetDirectoryName(savePath);
                if (!string.IsNullOrWhiteSpace(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                var serializeOptions = new JsonSerializerOptions
                {
                    IgnoreReadOnlyProperties = true
                };
                var json = JsonSerializer.Serialize(Instance);
                using (var streamWriter = new StreamWriter(savePath, false))
                {
                    streamWriter.Write(json);
                    streamWriter.Close();
                }
            }
            catch
            {

            }
        }

        private SavePathType savePathType = SavePathType.Source;
        public SavePathType SavePathType
        {
            get => savePathType;
            set => SetProperty(ref savePathType, value);
        }

        private string customPath;
        public string CustomPath
        {
            get => customPath;
            set => SetProperty(ref customPath, value);
        }

        /// <summary>
        /// 输出文件夹：选源文件夹时为源文件所在文件夹，否则为自定义路径
        /// </summary>
        public string OutDir(string fileName) => SavePathType == SavePathType.Source ? Path.GetDirectoryName(fileName) : CustomPath;

        [JsonIgnore]
        public string Version => Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "1.0.0.0";

        /// <summary>
        /// Neither flag is written to config.json, so each start begins with both false until they
        /// are set again.
        /// </summary>
        [JsonIgnore]
        public bool IsLogin { get; set; }

        [JsonIgnore]
        public bool IsVip { get; set; }

    }
}
