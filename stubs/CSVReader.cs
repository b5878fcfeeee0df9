// Outside script, written from its callers: splits CSV text into grid[column, row], with one spare
// row so that the callers' `i < grid.GetUpperBound(1)` loops read every line.
using System.Collections.Generic;
using System.Text;

public static class CSVReader
{
    public static string[,] SplitCsvGrid(string csvText)
    {
        var rows = new List<List<string>>();
        foreach (string raw in csvText.Split('\n'))
        {
            string line = raw.TrimEnd('\r');
            if (line.Length > 0) rows.Add(SplitCsvLine(line));
        }
        int width = 0;
        foreach (List<string> r in rows) width = System.Math.Max(width, r.Count);
        var grid = new string[width, rows.Count + 1];
        for (int y = 0; y < rows.Count; y++)
            for (int x = 0; x < rows[y].Count; x++) grid[x, y] = rows[y][x];
        return grid;
    }

    static List<string> SplitCsvLine(string line)
    {
        var fields = new List<string>();
        var sb = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < line.Length && line[i + 1] == '"') { sb.Append('"'); i++; }
                else if (c == '"') quoted = false;
                else sb.Append(c);
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { fields.Add(sb.ToString()); sb.Clear(); }
            else sb.Append(c);
        }
        fields.Add(sb.ToString());
        return fields;
    }
}
