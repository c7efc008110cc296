/*
 * Maps daily challenge level groups 1 to 4 to a LevelSkin and to a numeric skin index, with the
 * table filled in by the static constructor.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyChallengeLevelGroupToSkin {
    public static Dictionary<int, LevelSkin> levelGroupToSkin = new Dictionary<int, LevelSkin>();

    static DailyChallengeLevelGroupToSkin() {
        levelGroupToSkin.Add(1, LevelSkin.Face);
        levelGroupToSkin.Add(2, LevelSkin.Monkey);
        levelGroupToSkin.Add(3, LevelSkin.Basketball);
        levelGroupToSkin.Add(4, LevelSkin.Panda);
    }

    public static LevelSkin getSkinViaLevelGroup(int group) {
        if (levelGroupToSkin.ContainsKey(group)) {
            return levelGroupToSkin[group];
        } else {
            // Any group not in the table, such as 0 or 5, falls back to Panda.
            return LevelSkin.Panda;
        }
    }

    /// <summary>
    /// The index comes from the skin, not the group, so unknown groups also return 4 through the
    /// Panda fallback.
    /// </summary>
    public static int getSkinIndexViaLevelGroup(int group) {
        switch (getSkinViaLevelGroup(group)) {
            case LevelSkin.Face:
                return 1;
            case LevelSkin.Monkey:
                return 2;
            case LevelSkin.Basketball:
                return 3;
            case LevelSkin.Panda:
                return 4;
            default:
                return 1;
        }
    }
}
