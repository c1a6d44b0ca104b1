/*
 * Watches a directory and its subdirectories for files that are created or renamed. It keeps only
 * files whose extensions are listed, then blocks until each file opens exclusively with non-zero
 * length, or until a timeout passes. After that it raises NewFile. Start builds the underlying
 * watcher on first use, and each later call to Start points that same watcher at a new directory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;

namespace FO.Utility
{
  public class DirectoryWatcher : IDisposable
  {
    private const int FILE_COMPLETE_TIMEOUT_SECS = 10;

    private FileSystemWatcher _fsw;
    private bool _disposed;

    public event FileSystemEventHandler NewFile;

    /// <summary>
    /// Entries are matched against the lowercased extension including its dot, so they must look
    /// like ".xml". An empty list accepts every file.
    /// </summary>
    public List<string> Extensions { get; private set; }
    private string _directory = string.Empty;



    public DirectoryWatcher()
    {
      Extensions = new List<string>();
    }

    ~DirectoryWatcher()
    {
      Dispose(false);
    }

    public void Start(string dir)
    {
      if (_fsw == null)
        CreateFileWatcher();

      _directory = dir;
      _fsw.Path = _directory;
      _fsw.EnableRaisingEvents = true;
    }

    public void Stop()
    {
      _fsw.EnableRaisingEvents = false;
    }

    

    private void ProcessFile(FileSystemEventArgs e)
    {
      if (!IsInExtensions(e.Name))
        return;

      // NewFile is raised even when the wait times out, so handlers may receive a file that is not
      // yet complete.
      WaitForFile(e.FullPath, FILE_COMPLETE_TIMEOUT_SECS);
      OnNewFile(e);
    }

    private bool IsInExtensions(string file)
    {
      if (Extensions.Count == 0)
        return true;

      string ext = Path.GetExtension(file);
      if (!string.IsNullOrEmpty(ext) && Extensions.Contains(ext.ToLower()))
        return true;
      else
        return false;
    }

    private void WaitForFile(string path, int timeoutSecs)
    {
      // With a 10-second timeout and 200 ms sleeps, the file is checked about 50 times before the
      // method gives up.
      DateTime endTime = DateTime.Now.AddSeconds(timeoutSecs);

      while (!IsFileReady(path))
      {
        if (DateTime.Now > endTime)
          return;

        Thread.Sleep(200);
      }
    }

    private bool IsFileReady(string path)
    {
      try
      {
        // FileShare.None makes the open fail while any other handle is open on the file. Any
        // exception, and a zero-length file, both count as not ready.
        using (FileStream fs = File.Open(path, FileMode.Open, FileAccess.Read,
           FileShare.None))
        {
          return fs.Length > 0L;
        }
      }
      catch (Exception)
      {
        return false;
      }
    }



    protected void OnNewFile(FileSystemEventArgs e)
    {
      if (NewFile != null)
        NewFile(this, e);
    }


    #region Create FSW
    private void CreateFileWatcher()
    {
      _fsw = new FileSystemWatcher();
      _fsw.IncludeSubdirectories = true;
      // Only name changes are watched, so writes to an existing file raise no events.
      _fsw.NotifyFilter = NotifyFilters.FileName;
      _fsw.Created += new FileSystemEventHandler(_fsw_Created);
      _fsw.Renamed += new RenamedEventHandler(_fsw_Renamed);
    }

    /// <summary>
    /// For a rename, e.Name and e.FullPath carry the new name, so the extension filter checks the
    /// name the file was renamed to.
    /// </summary>
    void _fsw_Renamed(object sender, RenamedEventArgs e)
    {
      ProcessFile(e);
    }

    void _fsw_Created(object sender, FileSystemEventArgs e)
    {
      ProcessFile(e);
    }
    #endregion


    #region IDisposable
    public void Dispose()
    {
      Dispose(true);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (_disposed)
        return;

      // The finalizer path passes false and skips _fsw, since other managed objects may already be
      // finalized.
      if (disposing)
      {
        if (_fsw != null)
          _fsw.Dispose();
      }
      _disposed = true;
    }
    #endregion
  }
}
