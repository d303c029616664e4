// Stand-in for Aspose.Cells (a paid library): reads a workbook's sheets, rows and cell values
// through ClosedXML. Row and column indexes are zero-based, as Aspose's are.
using ClosedXML.Excel;

namespace Aspose.Cells;

public class Workbook : IDisposable
{
    private readonly XLWorkbook _workbook;

    public Workbook(Stream stream)
    {
        _workbook = new XLWorkbook(stream);
        Worksheets = new WorksheetCollection(_workbook);
    }

    public WorksheetCollection Worksheets { get; }

    public void Dispose() => _workbook.Dispose();
}

public class WorksheetCollection
{
    private readonly XLWorkbook _workbook;

    internal WorksheetCollection(XLWorkbook workbook) => _workbook = workbook;

    public Worksheet this[int index] => new(_workbook.Worksheet(index + 1));

    /// <summary>The sheet with that name, or null where there is none.</summary>
    public Worksheet Get(string name) =>
        _workbook.TryGetWorksheet(name, out var sheet) ? new Worksheet(sheet) : null;
}

public class Worksheet
{
    internal Worksheet(IXLWorksheet sheet) => Cells = new Cells(sheet);

    public Cells Cells { get; }
}

public class Cells
{
    private readonly IXLWorksheet _sheet;

    internal Cells(IXLWorksheet sheet)
    {
        _sheet = sheet;
        Rows = new RowCollection(sheet);
    }

    public RowCollection Rows { get; }

    /// <summary>The zero-based index of the last row holding data, or -1 on an empty sheet.</summary>
    public int MaxDataRow => (_sheet.LastRowUsed()?.RowNumber() ?? 0) - 1;
}

public class RowCollection
{
    private readonly IXLWorksheet _sheet;

    internal RowCollection(IXLWorksheet sheet) => _sheet = sheet;

    public Row this[int index] => new(_sheet.Row(index + 1));
}

public class Row
{
    private readonly IXLRow _row;

    internal Row(IXLRow row) => _row = row;

    public Cell this[int column] => new(_row.Cell(column + 1));
}

public class Cell
{
    private readonly IXLCell _cell;

    internal Cell(IXLCell cell) => _cell = cell;

    /// <summary>The stored value: null, string, double, bool, DateTime or TimeSpan.</summary>
    public object Value => _cell.Value.Type switch
    {
        XLDataType.Blank => null,
        XLDataType.Boolean => _cell.Value.GetBoolean(),
        XLDataType.Number => _cell.Value.GetNumber(),
        XLDataType.DateTime => _cell.Value.GetDateTime(),
        XLDataType.TimeSpan => _cell.Value.GetTimeSpan(),
        _ => _cell.Value.ToString()
    };

    /// <summary>The value as the sheet shows it.</summary>
    public string StringValue => _cell.GetFormattedString();
}
