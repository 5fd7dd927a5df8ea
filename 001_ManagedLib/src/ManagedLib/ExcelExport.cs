/*
 * Wraps one in-memory spreadsheet workbook behind flat methods that report results through bool,
 * -1, 0 or null returns and keep the exception message for GetLastError. A workbook comes from
 * CreateWorkbook or OpenWorkbook, and only one may be open until CloseWorkbook clears it;
 * SaveWorkbook writes it as xlsx. The cell methods act on the current worksheet, which starts as
 * the first or a new sheet and is switched by SetActiveWorksheet. Coordinates are zero-based,
 * column before row, and are swapped into the library's row-first indexers; GetCellId turns them
 * into A1-style names.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Media;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Telerik.Windows.Documents.Spreadsheet.Theming;
using Telerik.Windows.Documents.Spreadsheet.Utilities;

namespace ManagedLib
{
	public class ExcelExport
	{
		/// <summary>
		/// Null means no workbook is open, and most methods check this first.
		/// </summary>
		private Workbook workbook;
		/// <summary>
		/// The target of every cell, row and column call; it changes only through open, create,
		/// close and SetActiveWorksheet.
		/// </summary>
		private Worksheet worksheet;
		/// <summary>
		/// A successful call does not clear this, so it may hold the message of an earlier failure.
		/// </summary>
		private string lastError;

		public ExcelExport()
		{
			workbook = null;
			lastError = "";
		}

		public bool CreateWorkbook()
		{
			try
			{
				// While one workbook is open, a second create or open fails; CloseWorkbook must
				// come first.
				if (workbook != null)
					throw new Exception("Es ist bereits eine Exceldatei geöffnet.");

				workbook = new Workbook();
				// Adds a sheet and makes it current so cell calls have a target.
				worksheet = workbook.Worksheets.Add();
				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public bool OpenWorkbook(string fileName)
		{
			try
			{
				if (workbook != null)
					throw new Exception("Es ist bereits eine Exceldatei geöffnet.");

				IWorkbookFormatProvider formatProvider = new XlsxFormatProvider();
				// The file is opened read-only and closed once the import returns; the workbook
				// stays in memory.
				using (Stream input = new FileStream(fileName, FileMode.Open, FileAccess.Read))
				{
					workbook = formatProvider.Import(input);
					// A file without sheets gets one added so the current worksheet is never null
					// after opening.
					if (workbook.Worksheets.Count == 0)
						worksheet = workbook.Worksheets.Add();
					else
						worksheet = workbook.Worksheets[0];
				}

				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public bool SaveWorkbook(string fileName)
		{
			try
			{
				if (workbook == null)
					throw new Exception("Es ist keine Exceldatei zum Speichern geöffnet.");

				IWorkbookFormatProvider formatProvider = new XlsxFormatProvider();
				// FileMode.Create overwrites an existing file.
				using (Stream output = new FileStream(fileName, FileMode.Create))
				{
					formatProvider.Export(workbook, output);
				}

				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public bool CloseWorkbook()
		{
			try
			{
				// Closing with nothing open counts as success.
				if (workbook == null)
					return true;

				workbook.Dispose();
				workbook = null;
				worksheet = null;
				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public int AddWorksheet()
		{
			try
			{
				if (workbook == null)
					throw new Exception("Es ist keine Exceldatei geöffnet.");

				var result = workbook.Worksheets.Add();
				// Returns the zero-based index of the new sheet without making it current.
				return workbook.Worksheets.IndexOf(result);
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return -1;
			}
		}

		public int GetWorksheetByName(string name)
		{
			try
			{
				if (workbook == null)
					throw new Exception("Es ist keine Exceldatei geöffnet.");

				return (workbook.Worksheets.IndexOf(name));
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return -1;
			}
		}

		public bool SetWorksheetName(int index, string name)
		{
            try
            {
                if (workbook == null)
                    throw new Exception("Es ist keine Exceldatei geöffnet.");

                // An out-of-range index throws; the exception is caught and false is returned.
                workbook.Worksheets[index].Name = name;
                return true;
            }
            catch (Exception ex)
            {
                lastError = ex.Message;
                return false;
            }
        }

		public bool SetActiveWorksheet(int index)
		{
			try
			{
				if (workbook == null)
					throw new Exception("Es ist keine Exceldatei geöffnet.");

				// Later cell calls use this sheet.
				worksheet = workbook.Worksheets[index];
				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public string GetFontName(int col, int row)
		{
			try
			{
				// With no workbook the readers return null, 0 or false without setting lastError.
				// Such a result can also be a real value, e.g. a cell that is not bold.
				if (workbook == null) 
					return null;

				// The parameters are column first, but the indexer takes the row first.
				var cell = worksheet.Cells[row, col];
				return cell.GetFontFamily().Value.LocalValue.Source;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return null;
			}
		}

		public double GetFontSize(int col, int row)
		{
			try
			{
				if (workbook == null) 
					return 0;

				var cell = worksheet.Cells[row, col];
				return cell.GetFontSize().Value;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return 0;
			}
		}

		public bool GetFontIsBold(int col, int row)
		{
			try
			{
				if (workbook == null) 
					return false;

				var cell = worksheet.Cells[row, col];
				return cell.GetIsBold().Value;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public bool GetFontIsItalic(int col, int row)
		{
			try
			{
				if (workbook == null) 
					return false;

				var cell = worksheet.Cells[row, col];
				return cell.GetIsItalic().Value;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public string GetForeColor(int col, int row)
		{
			try
			{
				if (workbook == null) 
					return null;

				var cell = worksheet.Cells[row, col];

				ThemableColor color = cell.GetForeColor().Value;
				// A theme colour comes back as the integer of its theme type, and any other colour
				// as "R G B A". SetForeColor parses the same format.
				if (color.IsFromTheme)
					return string.Format("{0}", (int)color.ThemeColorType);
				else
					return string.Format("{0} {1} {2} {3}", color.LocalValue.R, color.LocalValue.G, color.LocalValue.B, color.LocalValue.A);
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return null;
			}
		}

		public string GetFormat(int col, int row)
		{
			try
			{
				if (workbook == null) 
					return null;

				var cell = worksheet.Cells[row, col];
				return cell.GetFormat().Value.FormatString;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return null;
			}
		}

		public int GetHorzAlignment(int col, int row)
		{
			try
			{
				if (workbook == null) 
					return 0;

				var cell = worksheet.Cells[row, col];
				return (int)cell.GetHorizontalAlignment().Value;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return 0;
			}
		}

		public int GetVertAlignment(int col, int row)
		{
			try
			{
				if (workbook == null) 
					return 0;

				var cell = worksheet.Cells[row, col];
				return (int)cell.GetVerticalAlignment().Value;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return 0;
			}
		}

		public bool SetFontName(int col, int row, int toCol, int toRow, string value)
		{
			try
			{
				if (workbook == null) 
					return false;

				// The range spans the corners (col, row) and (toCol, toRow); passing equal corners
				// targets one cell.
				var range = worksheet.Cells[row, col, toRow, toCol];
				range.SetFontFamily(new ThemableFontFamily(value));
				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public bool SetFontSize(int col, int row, int toCol, int toRow, double value)
		{
			try
			{
				if (workbook == null) 
					return false;

				var range = worksheet.Cells[row, col, toRow, toCol];
				range.SetFontSize(value);
				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public bool SetFontIsBold(int col, int row, int toCol, int toRow, bool value)
		{
			try
			{
				if (workbook == null) 
					return false;

				var range = worksheet.Cells[row, col, toRow, toCol];
				range.SetIsBold(value);
				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public bool SetFontIsItalic(int col, int row, int toCol, int toRow, bool value)
		{
			try
			{
				if (workbook == null) 
					return false;

				var range = worksheet.Cells[row, col, toRow, toCol];
				range.SetIsItalic(value);
				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public bool SetForeColor(int col, int row, int toCol, int toRow, string value)
		{
			try
			{
				if (workbook == null) 
					return false;

				var range = worksheet.Cells[row, col, toRow, toCol];
				// Every space-separated part must be an integer or Convert throws and false is
				// returned. "255 0 0 255" gives R=255, G=0, B=0, A=255. Any other count of parts
				// uses only the first as a theme type, so "1 2" uses 1.
				int[] split = value.Split(' ').Select(x => Convert.ToInt32(x)).ToArray();
				if (split.Length == 4)
				{
					Color color = new Color();
					color.R = (byte)split[0];
					color.G = (byte)split[1];
					color.B = (byte)split[2];
					color.A = (byte)split[3];
					range.SetForeColor(new ThemableColor(color));
				}
				else
				{
					ThemeColorType color = (ThemeColorType)split[0];
					range.SetForeColor(new ThemableColor(color));
				}

				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public bool SetFormat(int col, int row, int toCol, int toRow, string value)
		{
			try
			{
				if (workbook == null) 
					return false;

				var range = worksheet.Cells[row, col, toRow, toCol];
				range.SetFormat(new CellValueFormat(value));
                return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public bool SetHorzAlignment(int col, int row, int toCol, int toRow, int value)
		{
			try
			{
				if (workbook == null) 
					return false;

				var range = worksheet.Cells[row, col, toRow, toCol];
				// The integer is cast to the alignment enum without a range check.
				range.SetHorizontalAlignment((RadHorizontalAlignment)value);
                return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public bool SetVertAlignment(int col, int row, int toCol, int toRow, int value)
		{
			try
			{
				if (workbook == null) 
					return false;

				var range = worksheet.Cells[row, col, toRow, toCol];
				range.SetVerticalAlignment((RadVerticalAlignment)value);
                return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public string GetText(int col, int row)
		{
			try
			{
				// The value methods do not check for a workbook; with none open the null worksheet
				// throws, and the exception is caught and recorded.
				var cell = worksheet.Cells[row, col];
				return cell.GetValue().Value.RawValue;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return null;
			}
		}

		public bool SetText(int col, int row, string value)
		{
			try
			{
				var cell = worksheet.Cells[row, col];
				cell.SetValue(value);
                return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public bool SetNumeric(int col, int row, double value)
		{
			try
			{
				var cell = worksheet.Cells[row, col];
				cell.SetValue(value);
                return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public bool SetDate(int col, int row, string value)
		{
			try
			{
				// Parsing follows the current culture. Text that cannot be parsed throws before
				// the cell is touched.
				DateTime date = DateTime.Parse(value);
				var cell = worksheet.Cells[row, col];
				cell.SetValue(date);
                return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public string GetFormula(int col, int row)
		{
			try
			{
				var cell = worksheet.Cells[row, col];
				// Reads the same raw value as GetText.
				return cell.GetValue().Value.RawValue;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return null;
			}
		}

		public bool SetFormula(int col, int row, string value)
		{
			try
			{
				var cell = worksheet.Cells[row, col];
				cell.SetValueAsFormula(value);
				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public bool SetRowHeight(int row, double value, bool autoFit)
		{
			try
			{
				if (workbook == null) 
					return false;

				// With autoFit set, value is ignored.
				if (autoFit)
					worksheet.Rows[row].AutoFitHeight();
				else
				{
					// value is in centimetres and is converted to device-independent units before
					// being set.
					double height = UnitHelper.CmToDip(value);
					worksheet.Rows[row].SetHeight(new RowHeight(height, true));
				}
				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public bool SetColumnWidth(int col, double value, bool autoFit)
		{
			try
			{
				if (workbook == null) 
					return false;

				if (autoFit)
					worksheet.Columns[col].AutoFitWidth();
				else
				{
					double width = UnitHelper.CmToDip(value);
					worksheet.Columns[col].SetWidth(new ColumnWidth(width, true));
				}
				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public string GetCellId(int col, int row)
		{
			// This is bijective base 26 with letters A to Z. Column 0 becomes 1, which gives "A".
			// Column 25 becomes 26; remainder 0 is treated as 26 and col drops to 25, giving "Z".
			// Column 26 becomes 27, giving "A" then "A" for "AA". Column 51 becomes 52, giving "Z"
			// with col 51, then "A", for "AZ".
			col++;
			System.Text.StringBuilder cellId = new System.Text.StringBuilder();
			while (col > 0)
			{
				int modulo = col % 26;
				if (modulo == 0)
				{
					modulo = 26;
					col -= 1;
				}
				cellId.Insert(0, Convert.ToChar(modulo + 64));
				col /= 26;
			}

			// The zero-based row is made one-based, so (0, 0) gives "A1".
			cellId.Append(++row);
			return cellId.ToString();
		}

		public string GetCellRangeId(int col, int row, int toCol, int toRow)
		{
			// For example, (0, 0, 2, 4) gives "A1:C5".
			string id1 = GetCellId(col, row);
			string id2 = GetCellId(toCol, toRow);
			return id1 + ":" + id2;
		}

		public string GetLastError()
		{
			return lastError;
		}
	}
}
