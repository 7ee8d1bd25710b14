/*
 * Manages the app's cache folder under the application data directory and decides from stored user
 * settings when to empty it automatically. NativeFile is a hook that platform code assigns to
 * supply file information for a given StreamMode.
 */
using System;
using System.IO;
using static zentero.data.sql.userSetting;
using static zentero.data.FileInfo;

namespace zentero.data
{
    public class FileInfo
    {
        public static NativeFileDelegate NativeFile { get; set; }
        public enum StreamMode { WriteTime, Read, Write, ClearCache }

        public class NativeFileInfo
        {
            public bool FileExists { get; set; }
            public DateTime LastWriteTime { get; set; }
            public string FileName { get; set; }
            public Stream FileStream { get; set; }
            public int MaxAge { get; set; }
        }

        public delegate NativeFileInfo NativeFileDelegate(StreamMode mode, string fileName, int maxAge = int.MinValue);


        public static void ClearCache()
        {
            // Deletes the cache folder with all its contents, then recreates it empty, so the
            // folder exists when this returns.
            if(Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "cache")))
                Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "cache"), true);
            if (!Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "cache")))
                Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "cache"));

         }

        public static void ClearCacheAutomatic()
        {
            // check if we need to clean the cache
            if (SqlDatabase.getSetting(0, SettingType.ClearCacheAutomatically, false) == true) {
                var lastClear = SqlDatabase.getSetting(0, SettingType.LastClearCache, DateTime.MinValue);
                // Clears when there is no earlier clear or more than one calendar month has
                // passed; a clear on the 10th of one month allows the next only after the 10th of
                // the following month.
                if (lastClear == DateTime.MinValue || lastClear.AddMonths(1) < DateTime.UtcNow) {
                    FileInfo.ClearCache();
                    // The time is stored in UTC to match the comparison above.
                    SqlDatabase.setSetting(0, SettingType.LastClearCache, DateTime.UtcNow);
                }
            }
        }

    }
}
