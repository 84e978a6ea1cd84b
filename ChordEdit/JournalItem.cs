/*
 * Defines journal entries that record the local time when they are constructed, and subclasses
 * supply the message. ToString joins the two as "time: text". JournalQueue keeps the entries in
 * first-in, first-out order.
 */
namespace ChordEdit
{
   using System;
   using System.Collections.Generic;
   using System.Text;
   
   public abstract class JournalItem
   {
      /// <summary>
      /// Set once from the local clock in the base constructor, and the private setter keeps it
      /// fixed afterwards.
      /// </summary>
      public DateTime TimeStamp { get; private set; }
      public abstract string Text { get; }

      public JournalItem()
      {
         TimeStamp = DateTime.Now;
      }

      public override string ToString()
      {
         return string.Format("{0}: {1}", TimeStamp, Text);
      }

   }

   public class JitemText : JournalItem
   {
      private string sText;

      public override string Text
      {
         get { return sText; }
      }

      public JitemText(string sText)
      {
         this.sText = sText;
      }
   }

   public class JitemFileReference : JitemText
   {
      /// <summary>
      /// For example, comment "Saved" and file "a.txt" produce the text "Saved: a.txt".
      /// </summary>
      public JitemFileReference(string sComment, string sfn) :
         base(string.Format("{0}: {1}", sComment, sfn)) { }
   }

   public class JitemSubsitution : JournalItem
   {
      public FrameSubsitution Subsitution { get; set; }
      public int Count { get; set; }

      public JitemSubsitution(FrameSubsitution frmsubs, int cCount = 0)
      {
         Count = cCount;
         Subsitution = frmsubs;
      }

      public override string Text
      {
         get
         {
            StringBuilder sbld = new StringBuilder();
            // Key is read directly, so Subsitution must be set before Text is read; only its Frame
            // may be null, which reads as "nothing".
            sbld.AppendFormat("Substituted '{0}' with ", Subsitution.Key);
            if (Subsitution.Frame == null)
               sbld.Append("nothing");
            else
               sbld.Append(Subsitution.Frame.NameWithVariant);
            // For example, Count 3 appends " 3 times.", while zero or below adds no suffix.
            if (Count > 0)
               sbld.AppendFormat(" {0} times.", Count);
            return sbld.ToString();
         }
      }
   }

   public class JournalQueue : Queue<JournalItem>
   {
      public JournalQueue()
         : base()
      {
      }
   }
}
