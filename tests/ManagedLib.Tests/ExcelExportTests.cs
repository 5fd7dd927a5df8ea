/*
 * Tests ExcelExport, which holds one workbook at a time and addresses cells by zero-based column,
 * then row. Values and formats are written, saved, and read back through a second instance. Row
 * height and column width are checked directly with ClosedXML. Failing calls return false or -1
 * and leave a message in GetLastError.
 */
using System;
using System.IO;
using ClosedXML.Excel;
using Xunit;

namespace ManagedLib.Tests
{
    public class ExcelExportTests : IDisposable
    {
        /// <summary>
        /// xUnit creates an instance per test and calls Dispose afterwards, so each test gets its
        /// own temporary folder, which is removed when the test ends.
        /// </summary>
        private readonly TempFolder folder = new TempFolder();

        public void Dispose()
        {
            folder.Dispose();
        }

        [Fact]
        public void WrittenValuesAndFormatsComeBackFromTheFile()
        {
            string file = folder.File("Liste.xlsx");
            ExcelExport excel = new ExcelExport();
            Assert.True(excel.CreateWorkbook());
            Assert.True(excel.SetText(0, 0, "Umsatz 2024"));
            Assert.True(excel.SetNumeric(1, 0, 1234.5));
            Assert.True(excel.SetDate(2, 0, "2024-03-15"));
            // Column 3, row 0 is D1, and the formula refers to B1, the number written at column 1,
            // row 0.
            Assert.True(excel.SetFormula(3, 0, "=B1*2"));
            // Ranges are given as first column, first row, last column, last row, so (0, 0, 1, 0)
            // covers A1:B1. This is why B1 also reads back Arial and size 16.
            Assert.True(excel.SetFontName(0, 0, 1, 0, "Arial"));
            Assert.True(excel.SetFontSize(0, 0, 1, 0, 16));
            Assert.True(excel.SetFontIsBold(0, 0, 0, 0, true));
            Assert.True(excel.SetFontIsItalic(0, 0, 0, 0, true));
            // A colour can be given as four space-separated numbers or as a single number, and
            // each reads back in the form it was written.
            Assert.True(excel.SetForeColor(0, 0, 0, 0, "10 20 30 255"));
            Assert.True(excel.SetForeColor(1, 0, 1, 0, "5"));
            Assert.True(excel.SetFormat(1, 0, 1, 0, "#,##0.00"));
            Assert.True(excel.SetHorzAlignment(0, 0, 0, 0, 3));
            Assert.True(excel.SetVertAlignment(0, 0, 0, 0, 1));
            // With false, the size is given in centimetres: 1 cm of row height becomes 72/2.54 ≈
            // 28.35 points. For the column, 3 cm becomes 3·96/2.54 ≈ 113.4 pixels, divided by 7 ≈
            // 16.2 character widths, which are the values checked against ClosedXML below.
            Assert.True(excel.SetRowHeight(0, 1, false));
            Assert.True(excel.SetColumnWidth(0, 3, false));
            Assert.True(excel.SetRowHeight(1, 0, true));
            Assert.True(excel.SetColumnWidth(1, 0, true));
            Assert.True(excel.SaveWorkbook(file));
            Assert.True(excel.CloseWorkbook());

            ExcelExport opened = new ExcelExport();
            Assert.True(opened.OpenWorkbook(file));
            Assert.Equal("Umsatz 2024", opened.GetText(0, 0));
            // The number reads back with a dot as decimal separator, and the date reads back as
            // Excel's serial day number instead of the text it was written as.
            Assert.Equal("1234.5", opened.GetText(1, 0));
            Assert.Equal("45366", opened.GetText(2, 0));
            Assert.Equal("=B1*2", opened.GetFormula(3, 0));
            Assert.Equal("Arial", opened.GetFontName(0, 0));
            Assert.Equal("Arial", opened.GetFontName(1, 0));
            Assert.Equal(16, opened.GetFontSize(1, 0), 6);
            Assert.True(opened.GetFontIsBold(0, 0));
            Assert.False(opened.GetFontIsBold(1, 0));
            Assert.True(opened.GetFontIsItalic(0, 0));
            Assert.Equal("10 20 30 255", opened.GetForeColor(0, 0));
            Assert.Equal("5", opened.GetForeColor(1, 0));
            Assert.Equal("#,##0.00", opened.GetFormat(1, 0));
            // A cell that was never given a format reports "General".
            Assert.Equal("General", opened.GetFormat(3, 0));
            Assert.Equal(3, opened.GetHorzAlignment(0, 0));
            Assert.Equal(1, opened.GetVertAlignment(0, 0));
            Assert.Equal("", opened.GetLastError());
            Assert.True(opened.CloseWorkbook());

            using (XLWorkbook workbook = new XLWorkbook(file))
            {
                IXLWorksheet sheet = workbook.Worksheet(1);
                Assert.Equal(72 / 2.54, sheet.Row(1).Height, 3);
                Assert.Equal(3 * 96 / 2.54 / 7, sheet.Column(1).Width, 3);
            }
        }

        [Fact]
        public void WorksheetsAreAddedNamedAndFound()
        {
            string file = folder.File("Blaetter.xlsx");
            ExcelExport excel = new ExcelExport();
            Assert.True(excel.CreateWorkbook());
            // The new sheet's index is returned, so the sheet created with the workbook is index
            // 0.
            Assert.Equal(1, excel.AddWorksheet());
            Assert.True(excel.SetWorksheetName(1, "Daten"));
            Assert.Equal(1, excel.GetWorksheetByName("Daten"));
            // A name that matches no sheet gives -1.
            Assert.Equal(-1, excel.GetWorksheetByName("Fehlt"));
            Assert.True(excel.SetActiveWorksheet(1));
            Assert.True(excel.SetText(0, 0, "zweites Blatt"));
            Assert.True(excel.SetActiveWorksheet(0));
            Assert.True(excel.SetText(0, 0, "erstes Blatt"));
            Assert.True(excel.SaveWorkbook(file));
            Assert.True(excel.CloseWorkbook());

            // OpenWorkbook succeeds while another stream holds the file open for reading with
            // FileShare.Read, so opening needs neither write access nor an exclusive lock.
            ExcelExport opened = new ExcelExport();
            // ein anderer hat die Datei gerade nur zum Lesen geöffnet
            using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.True(opened.OpenWorkbook(file), opened.GetLastError());
            Assert.Equal("erstes Blatt", opened.GetText(0, 0));
            // Changing the active sheet changes which sheet GetText reads.
            Assert.True(opened.SetActiveWorksheet(opened.GetWorksheetByName("Daten")));
            Assert.Equal("zweites Blatt", opened.GetText(0, 0));
            Assert.True(opened.CloseWorkbook());

            // These calls go to an instance whose workbook is already closed, so building a cell
            // name needs no open workbook. Column 25 gives Z, column 27 gives AB, and row index 9
            // gives row 10.
            Assert.Equal("A1", excel.GetCellId(0, 0));
            Assert.Equal("Z1", excel.GetCellId(25, 0));
            Assert.Equal("AB10", excel.GetCellId(27, 9));
            Assert.Equal("A1:AB10", excel.GetCellRangeId(0, 0, 27, 9));
        }

        [Fact]
        public void FailuresReturnFalseOrMinusOneAndTellWhy()
        {
            ExcelExport excel = new ExcelExport();
            Assert.True(excel.CreateWorkbook());
            // A second CreateWorkbook on the same instance fails while the first workbook is still
            // open.
            Assert.False(excel.CreateWorkbook());
            Assert.Equal("Es ist bereits eine Exceldatei geöffnet.", excel.GetLastError());

            ExcelExport empty = new ExcelExport();
            Assert.False(empty.SaveWorkbook(folder.File("Leer.xlsx")));
            Assert.Equal("Es ist keine Exceldatei zum Speichern geöffnet.", empty.GetLastError());
            // Without an open workbook, AddWorksheet returns -1 rather than false.
            Assert.Equal(-1, empty.AddWorksheet());
            Assert.Equal("Es ist keine Exceldatei geöffnet.", empty.GetLastError());
            Assert.False(empty.OpenWorkbook(folder.File("Fehlt.xlsx")));
            // A missing file gives its own message, different from the one for having no workbook
            // open.
            Assert.NotEqual("Es ist keine Exceldatei geöffnet.", empty.GetLastError());
            Assert.NotEmpty(empty.GetLastError());
        }
    }
}
