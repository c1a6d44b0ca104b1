using System;
using System.IO;

namespace FO.Data
{
    /// <summary>
    /// The file store: attachment files under DB/FileStore, one folder per work area, each file
    /// named by its unique id.
    /// </summary>
    public class FileStoreManager
    {
        public static readonly FileStoreManager Instance = new FileStoreManager();

        public string BasePath
        {
            get { return Path.Combine(DataConfiguration.Instance.DBFolder, "FileStore"); }
        }

        string GetPath(string uniqueId, string workAreaKey)
        {
            return Path.Combine(BasePath, workAreaKey, uniqueId);
        }

        /// <summary>Copies the file into the store; returns its new unique id.</summary>
        public string InsertFileIntoStore(string sourcePath, string workAreaKey)
        {
            string uniqueId = Guid.NewGuid().ToString("N") + Path.GetExtension(sourcePath);
            Directory.CreateDirectory(Path.Combine(BasePath, workAreaKey));
            File.Copy(sourcePath, GetPath(uniqueId, workAreaKey));
            return uniqueId;
        }

        public void DeleteFileFromStore(string uniqueId, string workAreaKey)
        {
            string path = GetPath(uniqueId, workAreaKey);
            if (File.Exists(path))
                File.Delete(path);
        }

        /// <summary>Deletes the whole store.</summary>
        public void EraseFileStore()
        {
            if (Directory.Exists(BasePath))
                Directory.Delete(BasePath, true);
        }
    }
}
