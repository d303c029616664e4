/*
 * Reads the rows of an Excel worksheet with Aspose.Cells and turns each one into a T through a
 * parser supplied by the caller. LoadAsync opens the file read-only, takes the named sheet, or the
 * first one when no name was given, and walks every row up to the last row holding data. Rows that
 * the parser maps to null are dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Aspose.Cells;

namespace Demands.Printing;

public class ExcelSource<T> where T : class
{
    private readonly string _workSheetName;
    private readonly Func<Row, T> _parse;

    public string FilePath { get; }

    public ExcelSource(string filePath, Func<Row, T> parse)
    {
        FilePath = filePath;
        _parse = parse;
    }

    public ExcelSource(string filePath, string workSheetName, Func<Row, T> parse) : this(filePath, parse)
    {
        _workSheetName = workSheetName;
    }

    /// <summary>
    /// Only the disposal of the file stream is awaited; loading the workbook and parsing the rows
    /// run synchronously.
    /// </summary>
    public async Task<IReadOnlyList<T>> LoadAsync()
    {
        await using var stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read);

        using var workbook = new Workbook(stream);

        var sheet = _workSheetName.IsNullOrEmpty()
            ? workbook.Worksheets[0]
            : workbook.Worksheets.Get(_workSheetName);

        return LoadFromSheet(sheet);
    }

    private IReadOnlyList<T> LoadFromSheet(Worksheet sheet)
    {
        var cells = sheet.Cells;

        var result = new List<T>();

        // Every row up to the last one holding data is passed to the parser, including a header row.
        for (var row = 0; row <= cells.MaxDataRow; row++)
        {
            if (TryParse(cells.Rows[row], out var entry))
            {
                result.Add(entry);
            }
        }

        return result;
    }

    private bool TryParse(Row row, out T result)
    {
        result = _parse(row);

        return result != null;
    }
}
