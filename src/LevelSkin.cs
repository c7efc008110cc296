/// <summary>
/// Four skins, Face to Panda, with underlying values 0 to 3.
/// </summary>
public enum LevelSkin
{
    Face,
    Monkey,
    Basketball,
    Panda
}
