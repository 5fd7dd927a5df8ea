// Stand-in for Microsoft.Office.Interop.Outlook, the COM interop assembly of Microsoft Outlook,
// which no package registry here serves. Outlook is a host program that is not rebuilt: this file
// declares only the types and members that ManagedLib.Smtp calls, so that the library compiles.
// At run time Smtp creates Outlook through COM (its CLSID); where Outlook is not installed, as on
// this machine, Smtp.Connect fails and reports why.
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType { olMailItem = 0 }

    public enum OlBodyFormat { olFormatPlain = 1 }

    public enum OlAttachmentType { olByValue = 1 }

    public interface Application
    {
        object CreateItem(OlItemType ItemType);
    }

    public interface MailItem
    {
        string Subject { get; set; }
        OlBodyFormat BodyFormat { get; set; }
        string Body { get; set; }
        Recipients Recipients { get; }
        Attachments Attachments { get; }
        void Send();
    }

    public interface Recipients
    {
        Recipient Add(string Name);
        bool ResolveAll();
    }

    public interface Recipient
    {
    }

    public interface Attachments
    {
        Attachment Add(object Source, object Type, object Position, object DisplayName);
    }

    public interface Attachment
    {
    }
}
