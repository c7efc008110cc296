/// <summary>
/// The two kinds of award: a coin amount or a skin.
/// </summary>
public enum AwardType
{
    Coin,
    Skin
}
