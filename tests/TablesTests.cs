/*
 * Checks the static tables built from data: level order by attribute column, per-chapter level
 * counts including bonus levels, difficulty and pass rates, and skin lookups. The outer lists are
 * indexed from chapter 1 at index 0, while chapterAndLevels is keyed by chapter number.
 */
using Xunit;

public class TablesTests
{
    static void InitOrder(ReadLevelorderTable.Attribute order)
    {
        // The shared static counts are cleared first, so each initialisation starts from an empty
        // map.
        GameDataManager.chapterAndLevels.Clear();
        GameDataManager.InitOrderTable(order);
    }

    [Fact]
    public void OrderTableFollowsTheAttributesColumnAndCountsBonusLevels()
    {
        InitOrder(ReadLevelorderTable.Attribute.OrderC);
        // Under OrderC, chapter 2 (index 1) starts at 2_30 and places 2_1 at position 30.
        Assert.Equal("2_30", GameDataManager.orderedLevelID[1][1]);
        Assert.Equal(30, GameDataManager.levelIDOrder[1]["2_1"]);

        InitOrder(ReadLevelorderTable.Attribute.OrderA);
        // Chapter 1 counts 33 because bonus levels 99_x sit at positions 31 to 33. Chapter 2
        // places 100_1 at 31.
        Assert.Equal(33, GameDataManager.chapterAndLevels[1]);
        Assert.Equal(31, GameDataManager.chapterAndLevels[2]);
        Assert.Equal(30, GameDataManager.chapterAndLevels[3]);
        Assert.Equal(30, GameDataManager.chapterAndLevels[4]);
        Assert.Equal("1_1", GameDataManager.orderedLevelID[0][1]);
        Assert.Equal("2_1", GameDataManager.orderedLevelID[1][1]);
        Assert.Equal(1, GameDataManager.levelIDOrder[1]["2_1"]);
        Assert.Equal(32, GameDataManager.levelIDOrder[0]["99_2"]);
        Assert.Equal(31, GameDataManager.levelIDOrder[1]["100_1"]);
        Assert.Equal(3, GameDataManager.levelDifficulty[3]["4_30"]);
        Assert.Equal(98, GameDataManager.levelPassRate[2]["3_1"]);
    }

    [Fact]
    public void SkinTableGivesTheBoxSkinByOrderPosition()
    {
        // Looks up by chapter and order position. Level 1_3 gives skin1_2, the box skin the play
        // tests unlock, and position 1 has no skin.
        Assert.Equal("skin1_2", CharacterSkinTable.instance.getSkinName(1, 3));
        Assert.Equal("skin4_6", CharacterSkinTable.instance.getSkinName(4, 20));
        Assert.Null(CharacterSkinTable.instance.getSkinName(1, 1));
    }

    [Fact]
    public void ShopSkinsBelongToTheirChapters()
    {
        // The map holds 32 shop skins, each keyed by name to its chapter number.
        Assert.Equal(32, SkinShopDataManager.skinChapter.Count);
        Assert.Equal(1, SkinShopDataManager.skinChapter["skin1_1"]);
        Assert.Equal(4, SkinShopDataManager.skinChapter["skin4_8"]);
    }
}
