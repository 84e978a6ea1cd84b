/*
 * Copies one file's last-write and creation times onto another through ZenraTra's file helpers,
 * and uses the current time for any value that is absent or equals DateVoid.
 */
using System;

using ZenraTra.General;

namespace ChordEdit
{
  public static class FileHelpers
  {
    /// <summary>
    /// Sentinel date that SetFileTime treats as "no time".
    /// </summary>
    public static DateTime DateVoid { get { return FileUtilities.DateVoid; } }

    /// <summary>
    /// Same as FileUtilities.MostRecentModification, which ZenraTra parts use too.
    /// </summary>
    public static DateTime MostRecentFileChange(string sfn)
    {
      return FileUtilities.MostRecentModification(sfn);
    }

    public static void SetFileTime(string sfnSet, string sfnOther = null)
    {
      // A missing target returns quietly without touching anything.
      if (!System.IO.File.Exists(sfnSet))
      {
        return;
      }
      // Errors from reading the source or setting the target are caught and ignored.
      try
      {
        DateTime dtNow = DateTime.Now;
        DateTime dtLastWrite = dtNow;
        DateTime dtCreate = dtNow;
        // File.Exists is false for null, so leaving out sfnOther stamps both times with now.
        if (System.IO.File.Exists(sfnOther))
        {
          System.IO.FileInfo fi = new System.IO.FileInfo(sfnOther);
          dtLastWrite = fi.LastWriteTime;
          dtCreate = fi.CreationTime;
        }
        // Each time falls back to now on its own, so a source with only one valid time still gives
        // its other time.
        if (dtLastWrite == DateVoid)
        {
          dtLastWrite = dtNow;
        }
        if (dtCreate == DateVoid)
        {
          dtCreate = dtNow;
        }
        System.IO.FileInfo afi = new System.IO.FileInfo(sfnSet);
        afi.LastWriteTime = dtLastWrite;
        afi.CreationTime = dtCreate;

      }
      catch { }
    }

  }
}
