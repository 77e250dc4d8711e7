using System;

namespace SOLLAVEX.CRM
{
    public static class ErrorHelper
    {
        /// <summary>
        /// The message of the exception followed by those of its inner exceptions, so the cause of
        /// a wrapped failure is shown too.
        /// </summary>
        public static string GetErrorDescription(Exception e)
        {
            string description = e.Message;
            for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
            {
                description += " (" + inner.Message + ")";
            }
            return description;
        }
    }
}
