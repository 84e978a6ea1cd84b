using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenraTra.General
{
    /// <summary>
    /// WinForms helpers
    /// </summary>
    public static class FormsHelpers
    {
        /// <summary>
        /// Disposes every image of the list, then empties it
        /// </summary>
        public static void DisposeAndClear(ImageList imgl)
        {
            foreach (Image img in imgl.Images)
                img.Dispose();
            imgl.Images.Clear();
        }
    } // FormsHelpers
}
