/*
 * Holds process-wide settings set by Init: tenant, fiscal year and a log file named extension.log
 * inside the given folder.
 */
using System.IO;

namespace ManagedLib
{
    public static class SCLineInit
    {
        public static string LoggingFile = "";
        public static string TenantId = "";
        public static int FiscalYear = 0;

        public static void Init(string tenantId, int fiscalYear, string logFolder)
        {
            TenantId = tenantId;
            FiscalYear = fiscalYear;
           LoggingFile = Path.Combine(logFolder, "extension.log");
        }
    }
}
