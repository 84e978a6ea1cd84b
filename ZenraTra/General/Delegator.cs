using System;
using System.Text;

namespace ZenraTra.General
{
    /// <summary>
    /// Runs an action and hands back its exception instead of throwing it.
    /// </summary>
    public static class Delegator
    {
        public delegate void GenericAction0();

        /// <summary>
        /// Performs the action
        /// </summary>
        /// <returns>null if the action completed, otherwise the exception it threw</returns>
        public static Exception PerformAction0(GenericAction0 ga)
        {
            try
            {
                ga();
            }
            catch (Exception ex)
            {
                return ex;
            }
            return null;
        }

        /// <summary>
        /// Messages of the exception and of its inner exceptions, outermost first
        /// </summary>
        public static string ExtractMessages(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            for (Exception exNext = ex; exNext != null; exNext = exNext.InnerException)
            {
                if (sb.Length > 0)
                    sb.Append(" - ");
                sb.Append(exNext.Message);
            }
            return sb.ToString();
        }
    } // Delegator
}
