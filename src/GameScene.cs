/// <summary>
/// Scene names in the build settings, for loading scenes by name.
/// </summary>
public static class GameScene
{
    public const string CustomLevels = "CustomLevels";
    public const string GameMap = "GameMap";
    public const string LevelSelect = "LevelSelect";
}
