/*
 * Builds one error text from an exception: its message followed, one per line, by inner messages.
 * The AggregateException overload is chosen when the static type is AggregateException. It lists
 * each inner exception and that exception's direct inner one; deeper nesting is not included.
 */
using System;
using System.Linq;
using System.Text;

namespace ManagedLib
{
    internal static class Helper
    {
        public static string ErrorMsg(Exception ex)
        {
            System.Text.StringBuilder sb = new StringBuilder();
            sb.Append(ex.Message);
            // Only one level of inner exception is added.
            if (ex.InnerException != null)
            {
                sb.Append(Environment.NewLine);
                sb.Append(ex.InnerException.Message);
            }
            return sb.ToString();
        }

        public static string ErrorMsg(AggregateException ex)
        {
            System.Text.StringBuilder sb = new StringBuilder();
            sb.Append(ex.Message);
            foreach (Exception x in ex.InnerExceptions)
            {
                sb.Append(Environment.NewLine);
                sb.Append(x.Message);
                if (x.InnerException != null)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(x.InnerException.Message);
                }
            }
            return sb.ToString();
        }
    }
}
