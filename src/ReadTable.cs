using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A CSV TextAsset from Resources as rows of trimmed cells; all rows kept (the first 3 are
/// headers), blank lines dropped.
/// </summary>
public class ReadTable
{
    public string[][] DataArray;

    public ReadTable(string path)
    {
        string text = Resources.Load<TextAsset>(path).text;
        List<string[]> rows = new List<string[]>();
        foreach (string line in text.Split('\n'))
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            string[] cells = line.Split(',');
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i] = cells[i].Trim();
            }
            rows.Add(cells);
        }
        DataArray = rows.ToArray();
    }
}
