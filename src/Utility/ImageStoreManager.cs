/*
 * Stores images as PNG files named by GUID under the database folder's Images directory, with a
 * subfolder for the database scope when one is set. GetImagePath maps a name to its file.
 * SaveImage, CopyImage and DeleteImage work on the names that GetNewImageName produces. LoadImage
 * returns a detached copy of the image, or a red crossed box when the file cannot be read.
 * RemoveEnityUnusedImage deletes a row's previous image after its field changes. EraseImageStore
 * removes the whole current store directory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using FO.Data;
using FO.Data.DbStruct;

namespace FO.Utility
{
    public static class ImageStoreManager
    {
        public const string IMAGE_STORE_ITEM_EXTENSION = ".png";
        public const string IMAGE_STORE_BASE_DIR = "Images";
        public const string IMAGE_FOLDER_TRAINING_FOLDER = "TrainingFolder";

        /// <summary>
        /// Recomputed on every access, so a change of DBFolder or DatabaseScope moves all later
        /// paths. Example: DBFolder C:\Db with scope "X" gives C:\Db\Images\X, and an empty scope
        /// gives C:\Db\Images.
        /// </summary>
        public static string BasePath
        {
            get
            {
                String path = Path.Combine(DataConfiguration.Instance.DBFolder, IMAGE_STORE_BASE_DIR);
                if (!String.IsNullOrEmpty(DataStore.DatabaseScope))
                {
                    path = Path.Combine(path, DataStore.DatabaseScope);
                }
                return path;
            }
        }

        /// <summary>
        /// Master error image, created on first use and kept for the life of the process.
        /// </summary>
        private static Bitmap _errorImage;
        public static Image ErrorImage
        {
            get
            {
                if (_errorImage == null)
                {
                    _errorImage = new Bitmap(50, 50);
                    using (Graphics g = Graphics.FromImage(_errorImage))
                    {
                        using (Pen pen = new Pen(Color.Red, 2f))
                        {
                            g.DrawRectangle(pen, 1, 1, 48, 48);
                            g.DrawLine(pen, 0, 0, 50, 50);
                            g.DrawLine(pen, 0, 50, 50, 0);
                        }
                    }

                }
                // Each call returns a new copy, so callers may dispose their copy without
                // destroying the cached master.
                return new Bitmap(_errorImage);
            }
        }

        public static String GetNewImageName()
        {
            // The "D" format gives 32 hex digits grouped by hyphens, 36 characters in all.
            return Guid.NewGuid().ToString("D");
        }

        private static void CheckAndCreatePath()
        {
            if (!Directory.Exists(BasePath))
            {
                Directory.CreateDirectory(BasePath);
            }
        }

        public static String GetImagePath(string uniqueName)
        {
            // The extension is appended to the name as given. Example: "abc" maps to
            // BasePath\abc.png.
            return Path.Combine(BasePath, String.Format("{0}{1}", uniqueName, IMAGE_STORE_ITEM_EXTENSION));
        }

        public static void SaveImage(Image img, String name)
        {
            // The directory is created only when saving; reading and deleting do not create it.
            CheckAndCreatePath();
            var filename = GetImagePath(name);
            // The existing file must go first because FileMode.CreateNew throws when the file
            // exists. Saving under an existing name therefore overwrites it.
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
            using (var file = new FileStream(filename, FileMode.CreateNew, FileAccess.Write))
            {
                // The file is always written as PNG, whatever format the source image had.
                img.Save(file, ImageFormat.Png);
            }
        }

        /// <summary>
        /// Returns the new name, or an empty string when the original file does not exist.
        /// </summary>
        public static String CopyImage(String origName)
        {
            var origFilename= GetImagePath(origName);
            if (File.Exists(origFilename))
            {
                String newName = GetNewImageName();
                var newFilename = GetImagePath(newName);
                File.Copy(origFilename, newFilename);
                return newName;
            }
            return String.Empty;
        }

        /// <summary>
        /// A missing file is silently ignored.
        /// </summary>
        public static void DeleteImage(String name)
        {
            var filename = GetImagePath(name);
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
        }


        /// <summary>
        /// Acts only on rows with an original version, so added rows are left alone. It deletes the
        /// original image when the field was cleared or now names another image, and never touches
        /// the current image. Call it before the row's changes are accepted, since accepting them
        /// replaces the original version.
        /// </summary>
        public static void RemoveEnityUnusedImage(DataRow row, String field)
        {
            if (row.HasVersion(DataRowVersion.Original))
            {
                String origImage = row.ConvertField<String>(field, DataRowVersion.Original);
                if (!string.IsNullOrEmpty(origImage))
                {
                    String currentImage = row.ConvertField<String>(field);
                    if (string.IsNullOrEmpty(currentImage) || currentImage != origImage)
                    {
                        // remove old image
                        DeleteImage(origImage);
                    }
                }
            }

        }

        public static Image LoadImage(String name)
        {
            try
            {
                var filename = GetImagePath(name);
                using (var file = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    using (var img = Image.FromStream(file))
                    {
                        // The image is copied into a new Bitmap so that the file stream can be
                        // closed; an image loaded from a stream depends on that stream staying
                        // open.
                        return new Bitmap(img);
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, including a missing file, yields the error image instead of an
                // exception.
                return ErrorImage;
            }
        }

        public static void EraseImageStore()
        {
            string fldPath = BasePath;
            if (!Directory.Exists(fldPath))
            {
                return;
            }
            IEnumerable<string> files = Directory.EnumerateFiles(fldPath, "*.*", SearchOption.AllDirectories);

            foreach (string fn in files)
            {
                try
                {
                    // SetAttributes replaces all attributes, which clears ReadOnly so that
                    // File.Delete does not fail on read-only files.
                    File.SetAttributes(fn, FileAttributes.Archive);
                    File.Delete(fn);
                }
                catch (Exception ex)
                {
                    // A failure on one file is traced and skipped, so the remaining files are
                    // still attempted.
                    Trace.WriteLine(String.Format("ImageStoreManager::EraseImageStore (File.Delete), {0}", ex.ToString()), "Error");
                }
            }

            // try to delete base directory
            try
            {
                // The recursive delete also removes subfolders and any files the loop could not
                // delete.
                Directory.Delete(fldPath, true);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(String.Format("ImageStoreManager::EraseImageStore (Directory.Delete), {0}", ex.ToString()), "Error");
            }
        }
    }
}
