/*
 * Packs the application's data into one zip archive and unpacks it again. CreateInstance picks a
 * subclass by the configured database engine. The subclass adds or extracts the database files,
 * while the base class handles the file store under DB/FileStore, the images under DB/Images and
 * the secure settings file at the archive root. BackupAll and RestoreAll run these steps in a
 * fixed order inside one ZipFile. They pass the library's save or extract progress to the Progress
 * event as a percentage, through the shared _backupEventArgs instance.
 */
using System;
using System.Linq;

using Ionic.Zip;

using FOD = FO.Data;

namespace FO.Desktop.Backup
{
    public abstract class BackupManager
    {
        /// <summary>
        /// Access gives BackupManagerAccess and MSSql gives BackupManagerMSSql, whose backup and
        /// restore both throw NotSupportedException; any other engine value throws
        /// InvalidOperationException here.
        /// </summary>
        public static BackupManager CreateInstance()
        {
            BackupManager bm = null;

            if (FOD.DataConfiguration.Instance.DbEngine == FOD.DbEngineType.Access)
            {
                bm = new BackupManagerAccess();
            }
            else if (FOD.DataConfiguration.Instance.DbEngine == FOD.DbEngineType.MSSql)
            {
                bm = new BackupManagerMSSql();
            }
            else
            {
                throw new System.InvalidOperationException("BackupManager: Invalid DbEngine value");
            }

            return bm;
        }
        /// <summary>
        /// Raised with the same BackupEventArgs object every time, so a handler that keeps the
        /// reference sees its ProgressPercent go on changing.
        /// </summary>
        public event EventHandler<BackupEventArgs> Progress;

        // Implementation
        protected abstract void BackupDatabases(ZipFile zip);
        /// <summary>
        /// These run first in BackupAll and RestoreAll, so an exception here comes before any
        /// archive is saved or any store is erased.
        /// </summary>
        protected abstract void RestoreDatabases(ZipFile zip);

        BackupEventArgs _backupEventArgs = new BackupEventArgs();
     
        /// <summary>
        /// Return Backup Folder from our settings
        /// </summary>
        public static string BackupFolder
        {
            get
            {
                // The per-user folder wins when it holds any non-whitespace text; a null, empty or
                // whitespace value falls back to the configured default.
                string backupPath = FO.Users.User.Current.Profile.BackupFolder;
                if (string.IsNullOrWhiteSpace(backupPath))
                {
                    backupPath = FOD.DataConfiguration.Instance.BackupFolder;
                }
                return backupPath;
            }
        }
        
        /// <summary>
        /// Stores the directory part of the given path, not the file name; FileInfo does not need
        /// the file to exist, so this can run before the backup is written.
        /// </summary>
        public static void SaveBackupFolder(string fileName)
        {
            System.IO.FileInfo finfo = new System.IO.FileInfo(fileName);
            FO.Users.User.Current.Profile.BackupFolder = finfo.Directory.FullName;
        }

        /// <summary>
        /// Backup all databases and all file storages to zip archive
        /// </summary>
        /// <param name="zipPath">Name of archive</param>
        public void BackupAll(string zipPath)
        {
            using (ZipFile zip = new ZipFile())
            {
                // In DotNetZip a negative threshold turns off parallel deflate, so entries are
                // compressed on one thread.
                zip.ParallelDeflateThreshold = -1;
                zip.SaveProgress += new EventHandler<SaveProgressEventArgs>(zip_SaveProgress);

                // Default report
                _backupEventArgs.ProgressPercent = 0;
                // This order fixes the archive layout: database files, then DB/FileStore,
                // DB/Images, and the secure settings file with an empty archive directory so it
                // sits at the root, where RestoreAll looks it up by bare file name.
                BackupDatabases(zip);

                // Add filestore
                BackupFileStore(zip);

                // Add images
                BackupImages(zip);

                // Secure config file
                if (System.IO.File.Exists(FOD.DataConfiguration.Instance.SecureSettingFileName))
                {
                    zip.AddFile(FOD.DataConfiguration.Instance.SecureSettingFileName, "");
                }

                // We must save zip to local file - user have no rights to save to network location
                string tmpName = System.IO.Path.GetTempFileName();
                zip.Save(tmpName);

                // Copy archive to final destination
                if (System.IO.File.Exists(zipPath))
                {   // delete file first
                    // File.Copy without an overwrite flag throws when the target exists, hence the
                    // delete before copying.
                    System.IO.File.Delete(zipPath);
                }
                System.IO.File.Copy(tmpName, zipPath);

                // Delete and cleanup
                System.IO.File.Delete(tmpName);
            }

            // Save as current setting
            FO.Settings.CommonSettings.Instance.LastBackup.BackupFile = zipPath;
            // Reached only after the archive is at zipPath, because any exception above leaves the
            // using block before these settings are written.
            FO.Settings.CommonSettings.Instance.LastBackup.Date = DateTime.Now;
            FO.Settings.CommonSettings.Instance.LastBackup.UserName = FO.Users.User.Current.UserName;
            FO.Settings.CommonSettings.Instance.Save();
        }

        /// <summary>
        /// Restore all content from backup file
        /// </summary>
        /// <param name="zipPath">Path to backup file</param>
        public void RestoreAll(string zipPath)
        {
            using (ZipFile zip = new ZipFile(zipPath))
            {
                zip.ParallelDeflateThreshold = -1;
                _backupEventArgs.ProgressPercent = 0;
                zip.ExtractProgress += new EventHandler<ExtractProgressEventArgs>(zip_ExtractProgress);

                // Restore databases
                RestoreDatabases(zip);

                // Restore file store
                RestoreFileStore(zip);

                // Restore images
                RestoreImages(zip);

                // Restore secure configuration
                System.IO.FileInfo finfo = new System.IO.FileInfo(FOD.DataConfiguration.Instance.SecureSettingFileName);
                // Looks up the root-level entry by the settings file's bare name and extracts it
                // into the folder the configuration expects, replacing the current copy; an
                // archive without that entry leaves the current file as it is.
                ZipEntry entry = zip[finfo.Name];
                if (entry != null)
                {
                    entry.Extract(finfo.DirectoryName, ExtractExistingFileAction.OverwriteSilently);
                }
            }
        }

        public static string SuggestBackupFileName()
        {
            return SuggestBackupFileName(BackupFolder);
        }

        public static string SuggestBackupFileName(string backupFolder)
        {
            // Probes suffixes _001, _002 and onward until a path is not on disk; cnt++ compares
            // before it increments, so the last probe is _1000, after which the loop ends and that
            // path is returned.
            int cnt = 1;
            // The name is the localized "backupFileName" string, a space and today's date as
            // year-month-day with two-digit month and day; month 3, day 7 gives "-03-07", and the
            // first candidate ends "_001.zip".
            string fileBase = String.Format("{0} {1}-{2:00}-{3:00}", FO.Utility.ResourcesUtility.GetGlobalString("backupFileName"), DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);
            string fileName = String.Format("{0}_{1:000}", fileBase, cnt);
            string fileNameFull = System.IO.Path.Combine(backupFolder, fileName) + ".zip";
            bool fti = System.IO.File.Exists(fileNameFull);
            while (fti && cnt++ < 1000)
            {
                fileName = String.Format("{0}_{1:000}", fileBase, cnt);
                fileNameFull = System.IO.Path.Combine(backupFolder, fileName) + ".zip";
                fti = System.IO.File.Exists(fileNameFull);
            }
            return fileNameFull;
        }

        public static void CheckAndCreateDefaultBackupFolder()
        {
            // Only the configured default folder is created, not a folder set in the user profile;
            // CreateDirectory also creates any missing parent folders.
            string backupPath = FOD.DataConfiguration.Instance.BackupFolder;

            if (!System.IO.Directory.Exists(backupPath))
            {
                System.IO.Directory.CreateDirectory(backupPath);
            }
        }

        #region private

        /// <summary>
        /// Does nothing without a subscriber. With 250 of 1000 bytes done, the percent is
        /// 250*100/1000 = 25; multiplying first keeps integer precision. A zero total skips the
        /// division and reports the previous percent again.
        /// </summary>
        private void OnProgress(long bytesTransfered, long bytesToTransfer)
        {
            if (Progress != null)
            {
                if (bytesToTransfer > 0)
                {
                    _backupEventArgs.ProgressPercent = (int)((bytesTransfered * 100) / bytesToTransfer);
                }
                Progress(this, _backupEventArgs);
            }
        }

        void zip_SaveProgress(object sender, SaveProgressEventArgs e)
        {
            OnProgress(e.BytesTransferred, e.TotalBytesToTransfer);
        }

        void zip_AddProgress(object sender, AddProgressEventArgs e)
        {
            if (e.CurrentEntry == null)
                return;

            string path = e.CurrentEntry.FileName;
        }

        void zip_ExtractProgress(object sender, ExtractProgressEventArgs e)
        {
            OnProgress(e.BytesTransferred, e.TotalBytesToTransfer);
        }

        /// <summary>
        /// A missing store is skipped, so the archive then has no DB/FileStore entries and
        /// RestoreFileStore only erases.
        /// </summary>
        private void BackupFileStore(ZipFile zip)
        {
            if (!System.IO.Directory.Exists(FOD.FileStoreManager.Instance.BasePath))
                return;

            string baseFolder = System.IO.Path.Combine("DB", "FileStore");
            zip.AddDirectory(FOD.FileStoreManager.Instance.BasePath, baseFolder);
        }

        private void RestoreFileStore(ZipFile zip)
        {
            string selectFilter = string.Format("{0}/{1}/*", "DB", "FileStore");
            string extractPath = FOD.DataConfiguration.Instance.DBFolder;

            // Erase current storage first
            FOD.FileStoreManager.Instance.EraseFileStore();

            // Default for last backup files
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(FOD.DataConfiguration.Instance.DBFolder);
            // Archive entry names start with DB/, so extracting into the parent of the DB folder
            // rebuilds DB/FileStore beneath it. For a DBFolder ending in \DB, the entry
            // DB/FileStore/a.pdf lands in that folder's FileStore. With no parent, the DB folder
            // itself is the target.
            if (di.Parent != null)
            {
                extractPath = di.Parent.FullName;
            }

            // Now load the stored files
            var selection = zip.SelectEntries(selectFilter);
            foreach (ZipEntry en in selection)
            {
                en.Extract(extractPath, ExtractExistingFileAction.OverwriteSilently);
            }
        }

        private void BackupImages(ZipFile zip)
        {
            if (!System.IO.Directory.Exists(FO.Utility.ImageStoreManager.BasePath))
                return;

            string baseFolder = System.IO.Path.Combine("DB", "Images");
            zip.AddDirectory(FO.Utility.ImageStoreManager.BasePath, baseFolder);
        }

        /// <summary>
        /// Same erase-then-extract steps as RestoreFileStore, applied to the entries under
        /// DB/Images.
        /// </summary>
        private void RestoreImages(ZipFile zip)
        {
            string selectFilter = string.Format("{0}/{1}/*", "DB", "Images");
            string extractPath = FOD.DataConfiguration.Instance.DBFolder;

            // Erase current storage first
            FO.Utility.ImageStoreManager.EraseImageStore();

            // Default for last backup files
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(FOD.DataConfiguration.Instance.DBFolder);
            if (di.Parent != null)
            {
                extractPath = di.Parent.FullName;
            }

            // Now load the stored files
            var selection = zip.SelectEntries(selectFilter);
            foreach (ZipEntry en in selection)
            {
                en.Extract(extractPath, ExtractExistingFileAction.OverwriteSilently);
            }
        }
        #endregion
    }

    /// <summary>
    /// Backup Manager for MS Access data
    /// </summary>
    public class BackupManagerAccess : BackupManager
    {
        /// <summary>
        /// Requires the active data store to be the Access implementation; otherwise it throws
        /// before adding anything.
        /// </summary>
        protected override void BackupDatabases(ZipFile zip)
        {
            // Cast to ms access data
            FOD.DbStruct.MSAccessDataStore msds = FOD.DbStruct.DataStore.Instance as FOD.DbStruct.MSAccessDataStore;
            if (msds == null)
            {
                throw new System.ApplicationException("FO: bad type of database engine");
            }

            // Now backup all databases
            string dbpath;

            // Support db
            dbpath = msds.GetDatabasePath(FOD.DataSource.SupportDb.Name);
            // The support database is added without an existence check, while each period database
            // is added only when its file exists.
            zip.AddFile(dbpath, "DB");

            // Now all period dbs
            foreach (var pds in FOD.PeriodDataSourceManager.DataSources)
            {
                dbpath = msds.GetDatabasePath(pds.DataSourceKey);
                if (System.IO.File.Exists(dbpath))
                {
                    zip.AddFile(dbpath, "DB");
                }
            }
        }

        /// <summary>
        /// Extracts the entries in the archive's DB folder into the parent of the configured DB
        /// folder, overwriting the database files there, like the file store and image restores.
        /// </summary>
        protected override void RestoreDatabases(ZipFile zip)
        {
            string extractPath = System.String.Empty;

            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(FOD.DataConfiguration.Instance.DBFolder);
            if (di.Parent != null)
            {
                extractPath = di.Parent.FullName;
            }

            zip.ExtractSelectedEntries("*.*", "DB", extractPath, ExtractExistingFileAction.OverwriteSilently);
        }
    }

    /// <summary>
    /// Backup Manager stub
    /// </summary>
    public class BackupManagerMSSql : BackupManager
    {
        /// <summary>
        /// Both members throw, so on MSSql BackupAll fails before any archive is saved and
        /// RestoreAll fails before the file and image stores are erased.
        /// </summary>
        protected override void BackupDatabases(ZipFile zip)
        {
            throw new NotSupportedException();
        }

        protected override void RestoreDatabases(ZipFile zip)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Event arguments for backup and restore processes
    /// </summary>
    public class BackupEventArgs : EventArgs
    {
        public int ProgressPercent { get; set; }
    }

}
