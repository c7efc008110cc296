/*
 * Loads the shop table into lookups: each skin id's chapter and price, and, for each of the four
 * chapters, the skin id at each place. The constructor reads every row after the three header
 * rows.
 */
using System.Collections.Generic;

/// <summary>
/// shop: skin id, chapter (1-4), price, place (1-based within the chapter).
/// </summary>
public class ReadShopTable
{
    public Dictionary<string, int> SkinChapter = new Dictionary<string, int>();
    public Dictionary<int, string>[] EachChapterSkinID = new Dictionary<int, string>[4];
    public Dictionary<string, float> SkinPrice = new Dictionary<string, float>();

    public ReadShopTable(string path)
    {
        for (int i = 0; i < 4; i++)
        {
            EachChapterSkinID[i] = new Dictionary<int, string>();
        }

        string[][] data = new ReadTable(path).DataArray;
        // Row 3 is the first data row, because ReadTable keeps the three header rows.
        for (int r = 3; r < data.Length; r++)
        {
            string id = data[r][0];
            int chapter = int.Parse(data[r][1]);
            SkinChapter[id] = chapter;
            SkinPrice[id] = float.Parse(data[r][2], System.Globalization.CultureInfo.InvariantCulture);
            // Chapter 1 fills slot 0. A chapter outside 1-4 throws, and a repeated id or place
            // overwrites the earlier row.
            EachChapterSkinID[chapter - 1][int.Parse(data[r][3])] = id;
        }
    }
}
