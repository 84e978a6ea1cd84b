using System.Diagnostics.Contracts;

namespace Fretboarder
{
   public partial class Fretboarder
   {


      #region UserEnums/Delegates

      /// <summary>
      /// The note names used to display the notes: common, sharp or flat.
      /// </summary>
      public enum EChromatic
      {
         /// <summary>
         /// SetNoteNames picks the note name list from this value. Common is the default.
         /// </summary>
         Common,
         Sharp,
         Flat,
         /// <summary>
         /// Leaves the note names as they are (SetNoteNames keeps the previous list).
         /// </summary>
         None,
      }

      public enum EOrientation
      {
         /// <summary>
         /// Vertical swaps x and y through Rotate and reverses the string order.
         /// </summary>
         Horizontal,
         Vertical,
         Landscape = Horizontal,
         Portrait = Vertical
      }

      /// <summary>
      /// Raised to all instances when the shared finger names have changed.
      /// </summary>
      public delegate void FingerNamesOverrideChanged(string sFingerNames);

      /// <summary>
      /// Announcement to subscribers that the info has changed, and you might want to pull the
      /// information de novo.
      /// </summary>
      public delegate void InteractiveChange();

      /// <summary>
      /// Raised when an instance (or, with null, the shared parameters) changed the visible parameters.
      /// </summary>
      public delegate void VisibleParametersChanged(Fretboarder fb);
      #endregion // UserEnums/Delegates
   }
}
