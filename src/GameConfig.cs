using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏常量
/// </summary>
public class GameConfig
	{
    /// <summary>
    /// 每隔多少关卡出一次广告
    /// </summary>
    public static int Ad_level_interval = 3;

    /// <summary>
    /// 某一章中超过指定关卡后才出现插屏广告
    /// </summary>
    public static int show_ad_min_level = 15;
    /// <summary>
    /// 第一次弹出的分数
    /// </summary>
    public static int score_first = 15;
    /// <summary>
    /// 再次弹出的分数
    /// </summary>
    public static int score_interval = 5;
    
    /// <summary>
    /// app store地址
    /// </summary>
    public static string GAME_APPSTORE_URL = string.Empty;

    /// <summary>
    /// 加功失败后重试次数
    /// </summary>
    public static int retry = 5;

    /// <summary>
    /// Exact-string match against names of the form chapter_level, the same form
    /// setLevelForGameScene writes.
    /// </summary>
    public static HashSet<string> highLightLevel = new HashSet<string>
    {
        "1_1", "2_1", "3_1", "4_1"
    };

	/// <summary>
	/// 第一次弹出的章节跳转
	/// </summary>
	public static int theme_first = 18;
    /// <summary>
    /// 再次弹出的章节跳转
    /// </summary>
	public static int theme_continue = 10;
}
