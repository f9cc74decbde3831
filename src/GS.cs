/// <summary>
/// Scene indices in the build settings, for loading scenes by number.
/// </summary>
public enum GS
{
    eDesign = 1,
    ePlayVR = 2,
    eIndex = 6,
    eDesignVR = 7
}
