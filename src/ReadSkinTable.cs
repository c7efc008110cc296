/*
 * Splits the spin table by each row's type. Skin rows map a skin id to its grade, and every other
 * type adds its coin amount to its grade's list, in row order.
 */
using System.Collections.Generic;

/// <summary>
/// spin: type (Skin or Coin), content (skin id or whole coin amount), grade (1-4).
/// </summary>
public class ReadSkinTable
{
    public Dictionary<string, int> SkinGrade = new Dictionary<string, int>();
    public List<float>[] EachGradeCoin = new List<float>[4];

    public ReadSkinTable(string path)
    {
        for (int i = 0; i < 4; i++)
        {
            EachGradeCoin[i] = new List<float>();
        }

        string[][] data = new ReadTable(path).DataArray;
        // Starts at row 3, past the header rows.
        for (int r = 3; r < data.Length; r++)
        {
            int grade = int.Parse(data[r][2]);
            // Any type other than the exact string Skin is read as a coin row.
            if (data[r][0] == "Skin")
            {
                SkinGrade[data[r][1]] = grade;
            }
            else
            {
                // Grade 2 goes to list 1. A grade outside 1-4 throws, and a content that is not a
                // number fails to parse.
                EachGradeCoin[grade - 1].Add(float.Parse(data[r][1], System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }
}
