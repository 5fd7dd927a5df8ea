/*
 * Sends plain-text e-mails with optional file attachments, either through a local Outlook instance
 * over COM or through System.Net.Mail SmtpClient. Callers set options with the Set methods, then
 * call Connect, which releases any earlier connection and builds the transport that useOutlook
 * selects. Send dispatches on the same flag, so the flag must not change between Connect and Send,
 * or Send fails with a "Call Connect()" error. Failures return false and store the message in
 * lastError, which GetLastError returns. Disconnect disposes the SMTP client and releases the
 * Outlook COM object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Mail;
using System.Runtime.InteropServices;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace ManagedLib
{
    public class Smtp
    {
        /// <summary>
        /// Only one of olApp and client is set after a successful Connect, depending on useOutlook.
        /// </summary>
        private Outlook.Application olApp = null;
        private SmtpClient client = null;
        private bool useOutlook = false;
        private string hostname = "localhost";
        private int port = 25;
        private bool enableSsl = false;
        /// <summary>
        /// When true, the username, password and domain below are not applied to the client.
        /// </summary>
        private bool bUseDefaultCred = true;
        private string username = null;
        private string password = null;
        private string domain = null;
        private string lastError = null;

        /// <summary>
        /// Disconnect runs first, so calling Connect again replaces rather than leaks the previous
        /// transport.
        /// </summary>
        public bool Connect()
        {
            Disconnect();
            if (useOutlook)
                return OutlookConnect();
            else
                return NativeConnect();
        }

        private bool OutlookConnect()
        {
            try
            {
                // Creates the Outlook application COM object from its class id. If Outlook is not
                // installed or cannot start, the exception becomes lastError and false.
                Type outlookType = Type.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046"));
                olApp = (Outlook.Application)Activator.CreateInstance(outlookType);
                return true;
            }
            catch (Exception e)
            {
                olApp = null;
                lastError = e.Message;
                return false;
            }
        }
        /// <summary>
        /// Only builds and configures the client; nothing is contacted here, so a wrong host or
        /// port only shows up as a failure in Send.
        /// </summary>
        private bool NativeConnect()
        {
            try
            {
                client = new SmtpClient(hostname, port);
                client.DeliveryMethod = SmtpDeliveryMethod.Network;
                client.EnableSsl = enableSsl;
                client.UseDefaultCredentials = bUseDefaultCred;
                // Explicit credentials are set only when default credentials are turned off.
                if (!bUseDefaultCred)
                    client.Credentials = new System.Net.NetworkCredential(username, password, domain);
                return true;
            }
            catch (Exception e)
            {
                client = null;
                lastError = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Always returns true. Both transports are released whichever one was in use.
        /// </summary>
        public bool Disconnect()
        {
            if (client != null)
            {
                client.Dispose();
                client = null;
            }
            FreeComRef(olApp);
            olApp = null;
            return true;
        }

        /// <summary>
        /// Calls ReleaseComObject until the count reaches zero, so the COM object is freed at once
        /// instead of at garbage collection. The wrapper cannot be used afterwards.
        /// </summary>
        private void FreeComRef(object comRef)
        {
            if (comRef != null)
            {
                while (Marshal.ReleaseComObject(comRef) > 0) { }
                comRef = null;
            }
        }

        /// <summary>
        /// addressPrefix and addressPostfix apply only to the Outlook path, which wraps the
        /// recipient address with them; the SMTP path sends to the plain address.
        /// </summary>
        public bool Send(string from, string to, string subject, string body, string attachment, string addressPrefix, string addressPostfix)
        {
            if (useOutlook)
                return OutlookSend(from, to, subject, body, attachment, addressPrefix, addressPostfix);
            else
                return NativeSend(from, to, subject, body, attachment);
        }

        /// <summary>
        /// Every COM object it obtains is kept in a local or in the attachments list, so the
        /// finally block can release it whether sending succeeds or fails.
        /// </summary>
        private bool OutlookSend(string from, string to, string subject, string body, string attachment, string addressPrefix, string addressPostfix)
        {
            Outlook.MailItem oMsg = null;
            Outlook.Recipients oRecips = null;
            Outlook.Recipient oRecip = null;
            Outlook.Attachments oAttachs = null;
            List<Object> attachments = new List<Object>();

            try
            {
                if (olApp == null)
                    throw new Exception("Call Connect() for sending e-mails.");

                oMsg = (Outlook.MailItem)olApp.CreateItem(Outlook.OlItemType.olMailItem);
                oMsg.Subject = subject;
                oMsg.BodyFormat = Outlook.OlBodyFormat.olFormatPlain;
                oMsg.Body = body; //without encoding
                oRecips = oMsg.Recipients;
                // With prefix "x" and postfix "y", recipient "a@b" becomes "xa@by". ResolveAll
                // then resolves it against the Outlook address book.
                oRecip = oMsg.Recipients.Add($"{addressPrefix}{to}{addressPostfix}");
                oMsg.Recipients.ResolveAll();
                if (!string.IsNullOrWhiteSpace(attachment))
                {
                    oAttachs = oMsg.Attachments;
                    // Attachments are a semicolon-separated path list. Empty entries, such as from
                    // a trailing ";", are dropped, and each file is attached by value.
                    var files = attachment.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var file in files)
                    {
                        attachments.Add(oMsg.Attachments.Add(file, Outlook.OlAttachmentType.olByValue, Type.Missing, Type.Missing));
                    }
                }
                oMsg.Send();
                Logger.WriteMessage("outlook", "message sent");
                return true;
            }
            catch (Exception e)
            {
                lastError = e.Message;
                Logger.WriteMessage("outlook", "message not sent");
                Logger.WriteMessage("outlook", lastError);
                return false;
            }
            finally
            {
                // Releases the attachments first, then the collections and recipient, and the mail
                // item last.
                while (attachments.Count > 0)
                {
                    FreeComRef(attachments[0]);
                    attachments.RemoveAt(0);
                }
                FreeComRef(oAttachs);
                FreeComRef(oRecip);
                FreeComRef(oRecips);
                FreeComRef(oMsg);
            }
        }
        /// <summary>
        /// Builds a UTF-8 plain-text MailMessage and sends it through the client made by
        /// NativeConnect. An invalid address or a missing attachment file throws and is reported as
        /// false.
        /// </summary>
        private bool NativeSend(string from, string to, string subject, string body, string attachment)
        {
            MailMessage msg = null;
            try
            {
                if (client == null)
                    throw new Exception("Call Connect() for sending e-mails.");

                msg = new MailMessage(from, to);
                msg.Subject = subject;
                msg.SubjectEncoding = System.Text.Encoding.UTF8;
                msg.Body = body;
                msg.BodyEncoding = System.Text.Encoding.UTF8;
                msg.IsBodyHtml = false;
                if (!string.IsNullOrWhiteSpace(attachment))
                {
                    // Same semicolon-separated list as the Outlook path, with empty entries
                    // dropped.
                    var files = attachment.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var file in files)
                    {
                        msg.Attachments.Add(new Attachment(file));
                    }
                }
                client.Send(msg);
                Logger.WriteMessage("smtp", "message sent");
                return true;
            }
            catch (Exception e)
            {
                lastError = e.Message;
                Logger.WriteMessage("smtp", "message not sent");
                Logger.WriteMessage("smtp", lastError);
                return false;
            }
            finally
            {
                // Each attachment is disposed even on failure, which closes the file streams it
                // opened.
                if (msg != null)
                {
                    foreach (var attach in msg.Attachments)
                    {
                        attach.Dispose();
                        Logger.WriteMessage("smtp", "attachment cleanup");
                    }
                }
            }
        }

        /// <summary>
        /// Returns the message of the most recent failure. A later successful call does not clear
        /// it.
        /// </summary>
        public string GetLastError()
        {
            return lastError;
        }

        /// <summary>
        /// This takes effect at the next Connect and Send; the current transport is not switched.
        /// </summary>
        public void SetUseOutlook(bool useOutlook)
        {
            this.useOutlook = useOutlook;
        }
        public void SetHost(string hostname)
        {
            this.hostname = hostname;
        }
        public void SetPortNr(int port)
        {
            this.port = port;
        }
        public void SetEnableSsl(bool enableSsl)
        {
            this.enableSsl = enableSsl;
        }
        public void SetUseDefaultCredentials(bool bUseDefaultCred)
        {
            this.bUseDefaultCred = bUseDefaultCred;
        }
        public void SetUsername(string username)
        {
            this.username = username;
        }
        public void SetPassword(string password)
        {
            this.password = password;
        }
        public void SetDomain(string domain)
        {
            this.domain = domain;
        }
    }
}
