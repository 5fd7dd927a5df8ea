/*
 * Formats numbers for the SEPA XML with a fixed en-US culture, so 12.5 always becomes "12.50"
 * whatever the machine locale.
 */
namespace ManagedLib
{
    static class SepaTools
    {
        static System.Globalization.CultureInfo engCI =
                                new System.Globalization.CultureInfo("en-US");

        public static string Amount(decimal d)
        {
            return d.ToString("F2", engCI);
        }

        public static string Numeric(int i)
        {
            return i.ToString(engCI);
        }
    }
}
