// Stand-in for Telerik's spreadsheet library (Telerik.Windows.Documents.Spreadsheet), which no package
// registry here serves. It declares only the types and members that ManagedLib.ExcelExport calls, and
// hands the work on to ClosedXML, which reads and writes the xlsx files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Media;
using ClosedXML.Excel;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Telerik.Windows.Documents.Spreadsheet.Theming;

namespace System.Windows.Media
{
    /// <summary>
    /// Unlike WPF's Color, this struct has no FromArgb or FromRgb factory, so values are built by
    /// setting the properties.
    /// </summary>
    public struct Color
    {
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public byte A { get; set; }
    }

    public class FontFamily
    {
        public FontFamily(string familyName)
        {
            Source = familyName;
        }

        public string Source { get; }
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.Theming
{
    public enum ThemeColorType
    {
        Background1, Text1, Background2, Text2, Accent1, Accent2, Accent3, Accent4, Accent5, Accent6,
        Hyperlink, FollowedHyperlink
    }

    public class ThemableFontFamily
    {
        public ThemableFontFamily(string familyName)
        {
            LocalValue = new FontFamily(familyName);
        }

        public FontFamily LocalValue { get; }
    }

    public class ThemableColor
    {
        public ThemableColor(Color color)
        {
            LocalValue = color;
        }

        public ThemableColor(ThemeColorType themeColorType)
        {
            IsFromTheme = true;
            ThemeColorType = themeColorType;
        }

        public bool IsFromTheme { get; }
        public ThemeColorType ThemeColorType { get; }
        public Color LocalValue { get; }
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.Utilities
{
    public static class UnitHelper
    {
        public static double CmToDip(double cm) => cm * 96 / 2.54;
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders
{
    public interface IWorkbookFormatProvider
    {
        Workbook Import(Stream input);
        void Export(Workbook workbook, Stream output);
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx
{
    public class XlsxFormatProvider : IWorkbookFormatProvider
    {
        public Workbook Import(Stream input)
        {
            // ClosedXML reads the stream it loaded from again when saving, so it gets a copy it can keep.
            var copy = new MemoryStream();
            input.CopyTo(copy);
            return new Workbook(new XLWorkbook(copy));
        }

        public void Export(Workbook workbook, Stream output) => workbook.Book.SaveAs(output);
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    public enum RadHorizontalAlignment { General, Left, Center, Right, Fill, Justify, CenterContinuous, Distributed }

    public enum RadVerticalAlignment { Top, Center, Bottom, Justify, Distributed }

    public class Workbook : IDisposable
    {
        public Workbook() : this(new XLWorkbook())
        {
        }

        internal Workbook(XLWorkbook book)
        {
            Book = book;
            Worksheets = new WorksheetCollection(book);
        }

        internal XLWorkbook Book { get; }
        public WorksheetCollection Worksheets { get; }

        public void Dispose() => Book.Dispose();
    }

    public class WorksheetCollection
    {
        private readonly XLWorkbook book;

        internal WorksheetCollection(XLWorkbook book)
        {
            this.book = book;
        }

        public int Count => book.Worksheets.Count;
        /// <summary>
        /// Each access wraps the sheet in a new Worksheet, so two reads of the same index give
        /// different objects, unlike Telerik, which returns the same instance.
        /// </summary>
        public Worksheet this[int index] => new Worksheet(book.Worksheet(index + 1));

        public Worksheet Add() => new Worksheet(book.Worksheets.Add());
        public int IndexOf(Worksheet worksheet) => worksheet.Sheet.Workbook == book ? worksheet.Sheet.Position - 1 : -1;
        public int IndexOf(string name) => book.Worksheets.TryGetWorksheet(name, out var sheet) ? sheet.Position - 1 : -1;
    }

    public class Worksheet
    {
        internal Worksheet(IXLWorksheet sheet)
        {
            Sheet = sheet;
            Cells = new Cells(sheet);
            Rows = new Rows(sheet);
            Columns = new Columns(sheet);
        }

        internal IXLWorksheet Sheet { get; }
        public Cells Cells { get; }
        public Rows Rows { get; }
        public Columns Columns { get; }

        public string Name
        {
            get => Sheet.Name;
            set => Sheet.Name = value;
        }
    }

    public class Cells
    {
        private readonly IXLWorksheet sheet;

        internal Cells(IXLWorksheet sheet)
        {
            this.sheet = sheet;
        }

        public CellSelection this[int rowIndex, int columnIndex] => this[rowIndex, columnIndex, rowIndex, columnIndex];

        public CellSelection this[int fromRowIndex, int fromColumnIndex, int toRowIndex, int toColumnIndex] =>
            new CellSelection(sheet.Range(fromRowIndex + 1, fromColumnIndex + 1, toRowIndex + 1, toColumnIndex + 1));
    }

    public class Rows
    {
        private readonly IXLWorksheet sheet;

        internal Rows(IXLWorksheet sheet)
        {
            this.sheet = sheet;
        }

        public RowSelection this[int index] => new RowSelection(sheet.Row(index + 1));
    }

    public class Columns
    {
        private readonly IXLWorksheet sheet;

        internal Columns(IXLWorksheet sheet)
        {
            this.sheet = sheet;
        }

        public ColumnSelection this[int index] => new ColumnSelection(sheet.Column(index + 1));
    }

    // Telerik measures heights and widths in device-independent pixels (1/96 inch), ClosedXML row heights
    // in points and column widths in characters of about 7 pixels.
    public class RowSelection
    {
        private readonly IXLRow row;

        internal RowSelection(IXLRow row)
        {
            this.row = row;
        }

        public void AutoFitHeight() => row.AdjustToContents();
        public void SetHeight(RowHeight height) => row.Height = height.Value * 72 / 96;
    }

    public class ColumnSelection
    {
        private readonly IXLColumn column;

        internal ColumnSelection(IXLColumn column)
        {
            this.column = column;
        }

        public void AutoFitWidth() => column.AdjustToContents();
        public void SetWidth(ColumnWidth width) => column.Width = width.Value / 7;
    }

    public class RowHeight
    {
        /// <summary>
        /// isCustom is ignored here, while Telerik's RowHeight keeps it as IsCustom.
        /// </summary>
        public RowHeight(double value, bool isCustom)
        {
            Value = value;
        }

        public double Value { get; }
    }

    public class ColumnWidth
    {
        /// <summary>
        /// isCustom is ignored here, while Telerik's ColumnWidth keeps it as IsCustom.
        /// </summary>
        public ColumnWidth(double value, bool isCustom)
        {
            Value = value;
        }

        public double Value { get; }
    }

    public class CellValueFormat
    {
        public CellValueFormat(string formatString)
        {
            FormatString = formatString;
        }

        public string FormatString { get; }
    }

    public class CellValue
    {
        internal CellValue(string rawValue)
        {
            RawValue = rawValue;
        }

        public string RawValue { get; }
    }

    /// <summary>
    /// This stub has only Value. Telerik's RangePropertyValue also has IsIndeterminate, which it
    /// sets when the selected cells differ.
    /// </summary>
    public class RangePropertyValue<T>
    {
        internal RangePropertyValue(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }

    // Getters read the first cell of the selection, setters write all its cells.
    public class CellSelection
    {
        // ClosedXML's own table of Excel's built-in number formats, which it keeps internal.
        private static readonly IDictionary<int, string> BuiltInFormats = (IDictionary<int, string>)typeof(XLPredefinedFormat)
            .GetProperty("FormatCodes", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        private readonly IXLRange range;

        internal CellSelection(IXLRange range)
        {
            this.range = range;
        }

        private IXLCell Cell => range.FirstCell();
        private IXLStyle Style => Cell.Style;

        public RangePropertyValue<ThemableFontFamily> GetFontFamily() => Value(new ThemableFontFamily(Style.Font.FontName));
        public void SetFontFamily(ThemableFontFamily value) => range.Style.Font.FontName = value.LocalValue.Source;

        // Telerik gives font sizes in device-independent pixels, ClosedXML in points.
        public RangePropertyValue<double> GetFontSize() => Value(Style.Font.FontSize * 96 / 72);
        public void SetFontSize(double value) => range.Style.Font.FontSize = value * 72 / 96;

        public RangePropertyValue<bool> GetIsBold() => Value(Style.Font.Bold);
        public void SetIsBold(bool value) => range.Style.Font.Bold = value;

        public RangePropertyValue<bool> GetIsItalic() => Value(Style.Font.Italic);
        public void SetIsItalic(bool value) => range.Style.Font.Italic = value;

        public RangePropertyValue<ThemableColor> GetForeColor()
        {
            XLColor color = Style.Font.FontColor;
            if (color.ColorType == XLColorType.Theme)
                return Value(new ThemableColor(Map<ThemeColorType>(color.ThemeColor)));
            var c = color.Color;
            return Value(new ThemableColor(new Color { R = c.R, G = c.G, B = c.B, A = c.A }));
        }

        public void SetForeColor(ThemableColor value)
        {
            var c = value.LocalValue;
            range.Style.Font.FontColor = value.IsFromTheme
                ? XLColor.FromTheme(Map<XLThemeColor>(value.ThemeColorType))
                : XLColor.FromArgb(c.A, c.R, c.G, c.B);
        }

        public RangePropertyValue<CellValueFormat> GetFormat()
        {
            var format = Style.NumberFormat;
            if (!string.IsNullOrEmpty(format.Format))
                return Value(new CellValueFormat(format.Format));
            return Value(new CellValueFormat(BuiltInFormats.TryGetValue(format.NumberFormatId, out var code) && code != "" ? code : "General"));
        }

        public void SetFormat(CellValueFormat value) => range.Style.NumberFormat.Format = value.FormatString;

        public RangePropertyValue<RadHorizontalAlignment> GetHorizontalAlignment() => Value(Map<RadHorizontalAlignment>(Style.Alignment.Horizontal));
        public void SetHorizontalAlignment(RadHorizontalAlignment value) => range.Style.Alignment.Horizontal = Map<XLAlignmentHorizontalValues>(value);

        public RangePropertyValue<RadVerticalAlignment> GetVerticalAlignment() => Value(Map<RadVerticalAlignment>(Style.Alignment.Vertical));
        public void SetVerticalAlignment(RadVerticalAlignment value) => range.Style.Alignment.Vertical = Map<XLAlignmentVerticalValues>(value);

        public RangePropertyValue<CellValue> GetValue() => Value(new CellValue(Cell.HasFormula ? "=" + Cell.FormulaA1 : RawValue(Cell)));
        public void SetValue(string value) => range.SetValue(value);
        public void SetValue(double value) => range.SetValue(value);
        public void SetValue(DateTime value) => range.SetValue(value);
        public void SetValueAsFormula(string value) => range.FormulaA1 = value;

        private static string RawValue(IXLCell cell)
        {
            switch (cell.DataType)
            {
                case XLDataType.Number:
                    return cell.GetDouble().ToString(CultureInfo.InvariantCulture);
                case XLDataType.DateTime:
                    return cell.GetDateTime().ToOADate().ToString(CultureInfo.InvariantCulture);
                default:
                    return cell.GetString();
            }
        }

        private static RangePropertyValue<T> Value<T>(T value) => new RangePropertyValue<T>(value);

        // Telerik's and ClosedXML's enums have members of the same names, in different orders.
        private static T Map<T>(Enum value)
        {
            if (!Enum.IsDefined(value.GetType(), value))
                throw new ArgumentException("No " + value.GetType().Name + " has the value " + value + ".");
            return (T)Enum.Parse(typeof(T), value.ToString());
        }
    }
}
