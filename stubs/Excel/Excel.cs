// Stand-in for Microsoft Excel, driven through Microsoft.Office.Interop.Excel (COM), which is
// not available here: only the members frmDataGrid2Excel.Convert and frmMain's
// cmdPrintBlank_Click call. Workbooks, sheets and cells live in memory. SaveAs writes a workbook
// as UTF-8 text and Workbooks.Open reads that text back:
//     [sheet name]
//     one line per row 1..last used row, its cells 1..last used column separated by tabs
// (a merged range's text is in its first cell). Display and formatting members keep what is
// assigned to them and otherwise do nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Mouse pointers of Excel.
    /// </summary>
    public enum XlMousePointer
    {
        /// <summary>the normal pointer</summary>
        xlDefault = -4143,
        /// <summary>the hourglass</summary>
        xlWait = 2
    }

    /// <summary>
    /// Horizontal alignment of cells.
    /// </summary>
    public enum XlHAlign
    {
        /// <summary>centred</summary>
        xlHAlignCenter = -4108,
        /// <summary>left</summary>
        xlHAlignLeft = -4131,
        /// <summary>right</summary>
        xlHAlignRight = -4152
    }

    /// <summary>
    /// Border line styles.
    /// </summary>
    public enum XlLineStyle
    {
        /// <summary>a continuous line</summary>
        xlContinuous = 1
    }

    /// <summary>
    /// Access modes of Workbook.SaveAs.
    /// </summary>
    public enum XlSaveAsAccessMode
    {
        /// <summary>keep the access mode</summary>
        xlNoChange = 1
    }

    /// <summary>
    /// The Excel program: its workbooks, and the cells of the active sheet.
    /// </summary>
    public class Application
    {
        private Workbooks _workbooks;
        private ErrorCheckingOptions _errorCheckingOptions = new ErrorCheckingOptions();

        /// <summary>
        /// Starts an Excel with no workbooks.
        /// </summary>
        public Application()
        {
            _workbooks = new Workbooks(this);
            SheetsInNewWorkbook = 3;
            Cursor = XlMousePointer.xlDefault;
            Interactive = true;
        }

        /// <summary>
        /// 新建工作簿自动包括的工作表数量 (sheets Sheet1..n of a new workbook)
        /// </summary>
        public int SheetsInNewWorkbook { get; set; }

        /// <summary>
        /// The open workbooks.
        /// </summary>
        public Workbooks Workbooks
        {
            get { return _workbooks; }
        }

        /// <summary>
        /// Whether Excel shows its window (kept, no window is shown).
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// The error-checking options (kept, nothing is checked).
        /// </summary>
        public ErrorCheckingOptions ErrorCheckingOptions
        {
            get { return _errorCheckingOptions; }
        }

        /// <summary>
        /// The mouse pointer (kept).
        /// </summary>
        public XlMousePointer Cursor { get; set; }

        /// <summary>
        /// Whether the user may work in Excel (kept).
        /// </summary>
        public bool Interactive { get; set; }

        /// <summary>
        /// The cells of the active sheet of the active workbook: Cells[row, column] (1-based).
        /// </summary>
        public Range Cells
        {
            get
            {
                if (ActiveWorkbook == null)
                {
                    throw new InvalidOperationException("Excel has no active workbook.");
                }
                return ActiveWorkbook.ActiveSheet.Cells;
            }
        }

        /// <summary>
        /// The workbook added, opened or activated last.
        /// </summary>
        internal Workbook ActiveWorkbook { get; set; }
    }

    /// <summary>
    /// The Excel program, as the COM class.
    /// </summary>
    public class ApplicationClass : Application
    {
    }

    /// <summary>
    /// Error-checking options of Excel.
    /// </summary>
    public class ErrorCheckingOptions
    {
        /// <summary>
        /// Whether numbers stored as text are flagged (kept).
        /// </summary>
        public bool NumberAsText { get; set; }
    }

    /// <summary>
    /// The open workbooks of an Excel.
    /// </summary>
    public class Workbooks
    {
        private Application _application;
        private List<Workbook> _books = new List<Workbook>();

        internal Workbooks(Application application)
        {
            _application = application;
        }

        /// <summary>
        /// Adds a new workbook with Application.SheetsInNewWorkbook sheets named Sheet1..n.
        /// </summary>
        /// <param name="Template">ignored</param>
        /// <returns>the new workbook, now active</returns>
        public Workbook Add(object Template)
        {
            Workbook book = new Workbook(_application);
            int intCount = Math.Max(1, _application.SheetsInNewWorkbook);
            for (int i = 1; i <= intCount; i++)
            {
                book.AddSheet("Sheet" + i.ToString(CultureInfo.InvariantCulture));
            }
            return Activate(book);
        }

        /// <summary>
        /// Opens a workbook written by Workbook.SaveAs.
        /// </summary>
        /// <param name="Filename">the file</param>
        /// <returns>the workbook, now active</returns>
        /// <exception cref="FileNotFoundException">the file does not exist</exception>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format,
            object Password, object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin,
            object Delimiter, object Editable, object Notify, object Converter, object AddToMru,
            object Local, object CorruptLoad)
        {
            Workbook book = new Workbook(_application);
            Worksheet sheet = null;
            int intRow = 0;

            foreach (string strLine in File.ReadAllLines(Filename, Encoding.UTF8))
            {
                if (strLine.Length >= 2 && strLine.StartsWith("[") && strLine.EndsWith("]"))
                {
                    sheet = book.AddSheet(strLine.Substring(1, strLine.Length - 2));
                    intRow = 0;
                    continue;
                }
                if (sheet == null)
                {
                    // Rows before any sheet line belong to a first sheet.
                    sheet = book.AddSheet("Sheet1");
                }
                intRow++;
                string[] aryFields = strLine.Split('\t');
                for (int intCol = 1; intCol <= aryFields.Length; intCol++)
                {
                    if (aryFields[intCol - 1].Length > 0)
                    {
                        sheet.SetValue(intRow, intCol, aryFields[intCol - 1]);
                    }
                }
            }
            if (sheet == null)
            {
                book.AddSheet("Sheet1");
            }
            return Activate(book);
        }

        private Workbook Activate(Workbook book)
        {
            _books.Add(book);
            _application.ActiveWorkbook = book;
            return book;
        }
    }

    /// <summary>
    /// A workbook: its sheets, and saving it.
    /// </summary>
    public class Workbook
    {
        private Application _application;
        private Sheets _sheets;

        internal Workbook(Application application)
        {
            _application = application;
            _sheets = new Sheets();
        }

        /// <summary>
        /// The sheets: Sheets[1..Count] or Sheets[name].
        /// </summary>
        public Sheets Sheets
        {
            get { return _sheets; }
        }

        /// <summary>
        /// Saves the workbook as UTF-8 text: per sheet a line [name], then one tab-separated line
        /// per row. Tabs and line breaks inside a cell's text are written as spaces.
        /// </summary>
        /// <param name="Filename">the file (replaced if it exists)</param>
        /// <param name="AccessMode">ignored</param>
        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode,
            object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout,
            object Local)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 1; i <= _sheets.Count; i++)
            {
                _sheets.GetSheet(i).Write(sb);
            }
            File.WriteAllText(Convert.ToString(Filename, CultureInfo.InvariantCulture), sb.ToString(), new UTF8Encoding(false));
        }

        /// <summary>
        /// The sheet that Application.Cells refers to.
        /// </summary>
        internal Worksheet ActiveSheet { get; set; }

        internal Application Application
        {
            get { return _application; }
        }

        internal Worksheet AddSheet(string name)
        {
            Worksheet sheet = new Worksheet(this, name);
            _sheets.Add(sheet);
            if (ActiveSheet == null)
            {
                ActiveSheet = sheet;
            }
            return sheet;
        }
    }

    /// <summary>
    /// The sheets of a workbook.
    /// </summary>
    public class Sheets
    {
        private List<Worksheet> _list = new List<Worksheet>();

        /// <summary>
        /// A sheet by its 1-based number or by its name, as an object (cast it to Worksheet).
        /// </summary>
        /// <param name="Index">the number (1..Count) or the name</param>
        public object this[object Index]
        {
            get
            {
                string strName = Index as string;
                if (strName != null)
                {
                    foreach (Worksheet sheet in _list)
                    {
                        if (string.Equals(sheet.Name, strName, StringComparison.OrdinalIgnoreCase))
                        {
                            return sheet;
                        }
                    }
                    throw new ArgumentException("No sheet named " + strName + ".");
                }
                return GetSheet(Convert.ToInt32(Index, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// The number of sheets.
        /// </summary>
        public int Count
        {
            get { return _list.Count; }
        }

        internal Worksheet GetSheet(int number)
        {
            if (number < 1 || number > _list.Count)
            {
                throw new ArgumentOutOfRangeException("Index", number, "The workbook has " + _list.Count + " sheets.");
            }
            return _list[number - 1];
        }

        internal void Add(Worksheet sheet)
        {
            _list.Add(sheet);
        }
    }

    /// <summary>
    /// A worksheet, as the COM interface.
    /// </summary>
    public abstract class _Worksheet
    {
        /// <summary>
        /// Makes this the active sheet of its workbook, and its workbook the active one.
        /// </summary>
        public abstract void Activate();

        /// <summary>
        /// The sheet's name.
        /// </summary>
        public abstract string Name { get; set; }

        /// <summary>
        /// All cells of the sheet: Cells[row, column] (1-based).
        /// </summary>
        public abstract Range Cells { get; }

        /// <summary>
        /// The range from one cell to another (both corners included).
        /// </summary>
        /// <param name="Cell1">a Range of this sheet</param>
        /// <param name="Cell2">a Range of this sheet, or missing for Cell1 alone</param>
        public abstract Range get_Range(object Cell1, object Cell2);
    }

    /// <summary>
    /// A worksheet: named, with cells in memory.
    /// </summary>
    public class Worksheet : _Worksheet
    {
        /// <summary>Rows of a sheet.</summary>
        internal const int MaxRows = 1048576;
        /// <summary>Columns of a sheet.</summary>
        internal const int MaxColumns = 16384;

        private Workbook _book;
        private string _name;
        private Dictionary<long, object> _values = new Dictionary<long, object>();
        private Dictionary<string, Range> _ranges = new Dictionary<string, Range>();
        private List<Range> _merged = new List<Range>();
        private Range _cells;

        internal Worksheet(Workbook book, string name)
        {
            _book = book;
            _name = name;
            _cells = new Range(this, 1, 1, MaxRows, MaxColumns);
        }

        /// <summary>
        /// Makes this the active sheet of its workbook, and its workbook the active one.
        /// </summary>
        public override void Activate()
        {
            _book.ActiveSheet = this;
            _book.Application.ActiveWorkbook = _book;
        }

        /// <summary>
        /// The sheet's name.
        /// </summary>
        public override string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// All cells of the sheet: Cells[row, column] (1-based).
        /// </summary>
        public override Range Cells
        {
            get { return _cells; }
        }

        /// <summary>
        /// The range from one cell to another (both corners included).
        /// </summary>
        /// <param name="Cell1">a Range of this sheet</param>
        /// <param name="Cell2">a Range of this sheet, or missing for Cell1 alone</param>
        public override Range get_Range(object Cell1, object Cell2)
        {
            Range first = Cell1 as Range;
            Range last = (Cell2 == null || Cell2 is System.Reflection.Missing) ? first : Cell2 as Range;
            if (first == null || last == null || first.Sheet != this || last.Sheet != this)
            {
                throw new ArgumentException("get_Range takes two ranges of this sheet.");
            }
            return GetRange(Math.Min(first.Row1, last.Row1), Math.Min(first.Column1, last.Column1),
                Math.Max(first.Row2, last.Row2), Math.Max(first.Column2, last.Column2));
        }

        /// <summary>
        /// The range with these corners; the same object each time, so what is set on it is kept.
        /// </summary>
        internal Range GetRange(int row1, int column1, int row2, int column2)
        {
            if (row1 < 1 || column1 < 1 || row2 > MaxRows || column2 > MaxColumns)
            {
                throw new ArgumentOutOfRangeException("row/column", "A cell lies outside the sheet.");
            }
            if (row1 == 1 && column1 == 1 && row2 == MaxRows && column2 == MaxColumns)
            {
                return _cells;
            }
            string key = row1 + "," + column1 + ":" + row2 + "," + column2;
            Range range;
            if (!_ranges.TryGetValue(key, out range))
            {
                range = new Range(this, row1, column1, row2, column2);
                _ranges.Add(key, range);
            }
            return range;
        }

        internal object GetValue(int row, int column)
        {
            object value;
            return _values.TryGetValue(CellKey(row, column), out value) ? value : null;
        }

        /// <summary>
        /// Stores a cell's value; null or "" empties it. A cell inside a merged range, other than
        /// its first, keeps no value.
        /// </summary>
        internal void SetValue(int row, int column, object value)
        {
            long key = CellKey(row, column);
            if (value == null || (value is string && ((string)value).Length == 0) || IsHiddenByMerge(row, column))
            {
                _values.Remove(key);
            }
            else
            {
                _values[key] = value;
            }
        }

        /// <summary>
        /// Merges a range: only its first cell keeps its value.
        /// </summary>
        internal void Merge(Range range)
        {
            _merged.Add(range);
            for (int r = range.Row1; r <= range.Row2; r++)
            {
                for (int c = range.Column1; c <= range.Column2; c++)
                {
                    if (r != range.Row1 || c != range.Column1)
                    {
                        _values.Remove(CellKey(r, c));
                    }
                }
            }
        }

        /// <summary>
        /// Writes the sheet: a line [name], then rows 1..last used row, columns 1..last used
        /// column, separated by tabs.
        /// </summary>
        internal void Write(StringBuilder sb)
        {
            int intMaxRow = 0;
            int intMaxCol = 0;
            foreach (long key in _values.Keys)
            {
                intMaxRow = Math.Max(intMaxRow, (int)(key / (MaxColumns + 1)));
                intMaxCol = Math.Max(intMaxCol, (int)(key % (MaxColumns + 1)));
            }

            sb.Append('[').Append(_name).Append(']').Append('\n');
            for (int r = 1; r <= intMaxRow; r++)
            {
                for (int c = 1; c <= intMaxCol; c++)
                {
                    if (c > 1)
                    {
                        sb.Append('\t');
                    }
                    object value = GetValue(r, c);
                    if (value != null)
                    {
                        sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture)
                            .Replace("\r\n", " ").Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' '));
                    }
                }
                sb.Append('\n');
            }
        }

        private bool IsHiddenByMerge(int row, int column)
        {
            foreach (Range range in _merged)
            {
                if (row >= range.Row1 && row <= range.Row2 && column >= range.Column1 && column <= range.Column2
                    && (row != range.Row1 || column != range.Column1))
                {
                    return true;
                }
            }
            return false;
        }

        private static long CellKey(int row, int column)
        {
            return (long)row * (MaxColumns + 1) + column;
        }
    }

    /// <summary>
    /// A rectangle of cells on a sheet.
    /// </summary>
    public class Range
    {
        private Font _font = new Font();
        private Borders _borders = new Borders();

        internal Range(Worksheet sheet, int row1, int column1, int row2, int column2)
        {
            Sheet = sheet;
            Row1 = row1;
            Column1 = column1;
            Row2 = row2;
            Column2 = column2;
        }

        internal Worksheet Sheet { get; private set; }
        internal int Row1 { get; private set; }
        internal int Column1 { get; private set; }
        internal int Row2 { get; private set; }
        internal int Column2 { get; private set; }

        /// <summary>
        /// A cell counted from this range's first cell (1-based): reading gives that cell as a
        /// Range; assigning stores the value in that cell.
        /// </summary>
        /// <param name="RowIndex">the row</param>
        /// <param name="ColumnIndex">the column</param>
        public object this[object RowIndex, object ColumnIndex]
        {
            get { return Cell(RowIndex, ColumnIndex); }
            set { Cell(RowIndex, ColumnIndex).Value2 = value; }
        }

        /// <summary>
        /// The value: of the one cell, or of all cells as object[1..rows, 1..columns]. Assigning
        /// stores the value in every cell of the range.
        /// </summary>
        public object Value2
        {
            get
            {
                if (Row1 == Row2 && Column1 == Column2)
                {
                    return Sheet.GetValue(Row1, Column1);
                }
                object[,] aryValues = (object[,])Array.CreateInstance(typeof(object),
                    new int[] { Row2 - Row1 + 1, Column2 - Column1 + 1 }, new int[] { 1, 1 });
                for (int r = Row1; r <= Row2; r++)
                {
                    for (int c = Column1; c <= Column2; c++)
                    {
                        aryValues[r - Row1 + 1, c - Column1 + 1] = Sheet.GetValue(r, c);
                    }
                }
                return aryValues;
            }
            set
            {
                for (int r = Row1; r <= Row2; r++)
                {
                    for (int c = Column1; c <= Column2; c++)
                    {
                        Sheet.SetValue(r, c, value);
                    }
                }
            }
        }

        /// <summary>
        /// The content in R1C1 notation. Text is stored as it is (formulas are not calculated).
        /// </summary>
        public object FormulaR1C1
        {
            get { return Value2; }
            set { Value2 = value; }
        }

        /// <summary>
        /// The font (kept).
        /// </summary>
        public Font Font
        {
            get { return _font; }
        }

        /// <summary>
        /// The borders (kept).
        /// </summary>
        public Borders Borders
        {
            get { return _borders; }
        }

        /// <summary>
        /// The number format, e.g. "@" for text (kept).
        /// </summary>
        public object NumberFormat { get; set; }

        /// <summary>
        /// The horizontal alignment, an XlHAlign (kept).
        /// </summary>
        public object HorizontalAlignment { get; set; }

        /// <summary>
        /// The column width in characters (kept).
        /// </summary>
        public object ColumnWidth { get; set; }

        /// <summary>
        /// Selects the range (nothing to show).
        /// </summary>
        public void Activate()
        {
        }

        /// <summary>
        /// Merges the range into one cell, which keeps the first cell's value.
        /// </summary>
        /// <param name="Across">true: merge each row on its own</param>
        public void Merge(object Across)
        {
            bool bleAcross = Across is bool && (bool)Across;
            if (bleAcross)
            {
                for (int r = Row1; r <= Row2; r++)
                {
                    Sheet.Merge(Sheet.GetRange(r, Column1, r, Column2));
                }
            }
            else
            {
                Sheet.Merge(this);
            }
        }

        private Range Cell(object rowIndex, object columnIndex)
        {
            int intRow = Row1 + Convert.ToInt32(rowIndex, CultureInfo.InvariantCulture) - 1;
            int intCol = Column1 + Convert.ToInt32(columnIndex, CultureInfo.InvariantCulture) - 1;
            return Sheet.GetRange(intRow, intCol, intRow, intCol);
        }
    }

    /// <summary>
    /// The font of a range (kept).
    /// </summary>
    public class Font
    {
        /// <summary>Bold (kept).</summary>
        public object Bold { get; set; }
        /// <summary>Size in points (kept).</summary>
        public object Size { get; set; }
        /// <summary>Colour as an OLE colour (kept).</summary>
        public object Color { get; set; }
    }

    /// <summary>
    /// The borders of a range (kept).
    /// </summary>
    public class Borders
    {
        /// <summary>The line style, an XlLineStyle (kept).</summary>
        public object LineStyle { get; set; }
    }
}
