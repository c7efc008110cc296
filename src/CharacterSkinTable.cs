/*
 * Loads a skin table from a CSV resource into a singleton that survives scene loads, and looks up
 * skin names by main level and level index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterSkinTable : MonoBehaviour {

	public static CharacterSkinTable instance;

	/// <summary>
	/// Runs once, before the type is first used, creating the persistent GameObject and loading the
	/// table.
	/// </summary>
	static CharacterSkinTable() {
        GameObject ins = new GameObject("CharacterSkinTable");
        DontDestroyOnLoad(ins);
        instance = ins.AddComponent<CharacterSkinTable>();
        instance.init("line_physics/CSV/skin");
	}

    ReadTable table;

    List<Entity> entitys = new List<Entity>();

    public class Entity {
        public int mainLevelIndex;
        public int levelIndex;

        public String skinName;

    }

    public void init(String path){
        table = new ReadTable(path);
        // Rows 0–2 are skipped; each later row gives main level, level and skin name from its
        // first three columns, and a non-numeric id makes int.Parse throw.
        for(var i = 3; i < table.DataArray.Length; i++){
            Entity en = new Entity();
            en.mainLevelIndex = int.Parse(table.DataArray[i][0]);
            en.levelIndex = int.Parse(table.DataArray[i][1]);
            en.skinName = table.DataArray[i][2];
            entitys.Add(en);
        }
    }

    /// <summary>
    /// Linear scan that returns the first matching entry's name, or null.
    /// </summary>
    public String getSkinName(int mainLevelIndex, int levelIndex) {
        foreach(var item in entitys) {
            if(item.mainLevelIndex == mainLevelIndex && item.levelIndex == levelIndex) {
                return item.skinName;
            }
        }

        return null;
    }
}
