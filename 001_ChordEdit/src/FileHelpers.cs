using System;

namespace ChordEdit
{
  public static class FileHelpers
  {
    public static DateTime DateVoid { get { return dtVoid; } }

    /// <summary>
    /// Returns the later of creation and last-write time, using whichever one is set if the other
    /// is void. Returns DateVoid if the file is missing or cannot be read.
    /// </summary>
    public static DateTime MostRecentFileChange(string sfn)
    {
      if(!System.IO.File.Exists(sfn))
      {
        return DateVoid;
      }
      DateTime dt = DateVoid;
      try
      {
        System.IO.FileInfo fi = new System.IO.FileInfo(sfn);
        if (fi.LastWriteTime == DateVoid)
        {
          dt = fi.CreationTime;
        }
        else if (fi.CreationTime == DateVoid)
        {
          dt = fi.LastWriteTime;
        }
        else if (fi.CreationTime < fi.LastWriteTime)
        {
          dt = fi.LastWriteTime;
        }
        else
        {
          dt = fi.CreationTime;
        }
      }
      catch { }
      return dt;
    }

    public static void SetFileTime(string sfnSet, string sfnOther = null)
    {
      if (!System.IO.File.Exists(sfnSet))
      {
        return;
      }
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

    /// <summary>
    /// Zero ticks marks "no time"; every DateVoid comparison relies on this exact value.
    /// </summary>
    private static DateTime dtVoid = new DateTime(0);

  }
}
