using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Fentedor.DataTool;

/// <summary>
/// A CSV text split into cells. Line 0 holds the column names (heads). When beginIndex is above
/// 0, the beginIndex lines after it are definition lines, and the first of them names each
/// column's type (EBaseType; an unknown name is a string column). Every later non-empty line is
/// a row; a row shorter than the heads gets empty cells. Cells are separated by commas; a cell in
/// double quotes may hold commas, line breaks and doubled quotes.
/// Both CSV mappers read it: Fentedor.LotteryMoudle.CSVMapper indexes the rows and
/// Fentedor.DataTool.CSVMapper enumerates them, each as its own CSVRowItem.
/// </summary>
public class CSVTable
{
    public string[] heads;
    public CSVColItem[] colItems;
    public RowList rowItems;

    public CSVTable(string text, int beginIndex = 0)
    {
        List<string[]> lines = SplitLines(text);
        heads = lines.Count > 0 ? lines[0] : new string[0];

        EBaseType[] types = new EBaseType[heads.Length];
        if (beginIndex > 0 && lines.Count > 1)
        {
            string[] typeLine = lines[1];
            for (int col = 0; col < heads.Length && col < typeLine.Length; col++)
            {
                types[col] = ParseType(typeLine[col]);
            }
        }

        // Column name -> column index, shared by all rows.
        Dictionary<string, int> indexForAttribName = new Dictionary<string, int>();
        for (int col = 0; col < heads.Length; col++)
        {
            indexForAttribName[heads[col]] = col;
        }

        int firstRow = Math.Min(1 + beginIndex, lines.Count);
        int rowCount = lines.Count - firstRow;
        colItems = new CSVColItem[heads.Length];
        for (int col = 0; col < heads.Length; col++)
        {
            colItems[col] = new CSVColItem(heads[col], types[col], rowCount);
        }

        CSVValue[][] rows = new CSVValue[rowCount][];
        for (int row = 0; row < rowCount; row++)
        {
            string[] cells = lines[firstRow + row];
            CSVValue[] values = new CSVValue[heads.Length];
            for (int col = 0; col < heads.Length; col++)
            {
                values[col] = new CSVValue(col < cells.Length ? cells[col] : string.Empty);
                colItems[col].SetValue(row, values[col]);
            }
            rows[row] = values;
        }
        rowItems = new RowList(rows, indexForAttribName);
    }

    private static EBaseType ParseType(string name)
    {
        switch (name.Trim().ToLowerInvariant())
        {
            case "int":
                return EBaseType.Int;
            case "float":
                return EBaseType.Float;
            default:
                return EBaseType.String;
        }
    }

    /// <summary>
    /// Splits the text into lines of cells, skipping empty lines.
    /// </summary>
    private static List<string[]> SplitLines(string text)
    {
        List<string[]> lines = new List<string[]>();
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        bool lineHasText = false;
        text = text ?? string.Empty;
        if (text.Length > 0 && text[0] == '\uFEFF')
        {
            text = text.Substring(1);
        }

        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else
                {
                    cell.Append(c);
                }
            }
            else if (c == '"')
            {
                quoted = true;
                lineHasText = true;
            }
            else if (c == ',')
            {
                cells.Add(cell.ToString());
                cell.Length = 0;
                lineHasText = true;
            }
            else if (c == '\n' || c == '\r')
            {
                if (lineHasText || cell.Length > 0)
                {
                    cells.Add(cell.ToString());
                    lines.Add(cells.ToArray());
                }
                cells.Clear();
                cell.Length = 0;
                lineHasText = false;
            }
            else
            {
                cell.Append(c);
            }
        }
        if (lineHasText || cell.Length > 0)
        {
            cells.Add(cell.ToString());
            lines.Add(cells.ToArray());
        }
        return lines;
    }

    /// <summary>
    /// The table's rows. Indexed, a row is a Fentedor.LotteryMoudle.CSVRowItem; enumerated, a
    /// Fentedor.DataTool.CSVRowItem. Both hold the same cells and column map.
    /// </summary>
    public class RowList : IEnumerable<Fentedor.DataTool.CSVRowItem>
    {
        private readonly Fentedor.LotteryMoudle.CSVRowItem[] lotteryRows;
        private readonly Fentedor.DataTool.CSVRowItem[] dataToolRows;

        public RowList(CSVValue[][] rows, Dictionary<string, int> indexForAttribName)
        {
            lotteryRows = new Fentedor.LotteryMoudle.CSVRowItem[rows.Length];
            dataToolRows = new Fentedor.DataTool.CSVRowItem[rows.Length];
            for (int row = 0; row < rows.Length; row++)
            {
                lotteryRows[row] = new Fentedor.LotteryMoudle.CSVRowItem(rows[row], indexForAttribName);
                dataToolRows[row] = new Fentedor.DataTool.CSVRowItem(rows[row], indexForAttribName);
            }
        }

        public int Length
        {
            get { return lotteryRows.Length; }
        }

        public Fentedor.LotteryMoudle.CSVRowItem this[int index]
        {
            get { return lotteryRows[index]; }
        }

        public IEnumerator<Fentedor.DataTool.CSVRowItem> GetEnumerator()
        {
            return ((IEnumerable<Fentedor.DataTool.CSVRowItem>)dataToolRows).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
