/*
 * Loads the level order table into four per-chapter maps (order to id, id to order, difficulty and
 * pass rate), reading the order column that GameDataManager.Order picks.
 */
using System.Collections.Generic;

/// <summary>
/// datalevelorder: id, OrderA, OrderB, OrderC, OrderD, difficulty, pass rate. The order column is
/// picked by GameDataManager.Order. Bonus ids 99_* and 100_* belong to chapters 1 and 2.
/// </summary>
public class ReadLevelorderTable
{
    public enum Attribute
    {
        OrderA,
        OrderB,
        OrderC,
        OrderD
    }

    public Dictionary<int, string>[] orderedLevelID = new Dictionary<int, string>[4];
    public Dictionary<string, int>[] levelIDOrder = new Dictionary<string, int>[4];
    public Dictionary<string, int>[] levelDifficulty = new Dictionary<string, int>[4];
    public Dictionary<string, int>[] levelPassRate = new Dictionary<string, int>[4];

    public ReadLevelorderTable(string path)
    {
        for (int i = 0; i < 4; i++)
        {
            orderedLevelID[i] = new Dictionary<int, string>();
            levelIDOrder[i] = new Dictionary<string, int>();
            levelDifficulty[i] = new Dictionary<string, int>();
            levelPassRate[i] = new Dictionary<string, int>();
        }

        string[][] data = new ReadTable(path).DataArray;
        // Column 0 holds the id, so an Order value of 2 reads column 3.
        int orderColumn = 1 + (int)GameDataManager.Order;
        // Rows 0 to 2 are skipped; level rows start at row 3.
        for (int r = 3; r < data.Length; r++)
        {
            string id = data[r][0];
            int main = int.Parse(id.Split('_')[0]);
            // Chapter index from the id prefix: 2_5 gives 1, bonus 99_1 gives 0 and 100_1 gives 1.
            int c = (main >= 99 ? main - 98 : main) - 1;
            int order = int.Parse(data[r][orderColumn]);
            // A repeated order within a chapter replaces the earlier id.
            orderedLevelID[c][order] = id;
            levelIDOrder[c][id] = order;
            levelDifficulty[c][id] = int.Parse(data[r][5]);
            levelPassRate[c][id] = int.Parse(data[r][6]);
        }
    }
}
