/// <summary>
/// Settings for the editor. No release build sets them.
/// </summary>
public class DebugSettings
{
    public static DebugSettings instance = new DebugSettings();

    public bool freeInAppPurchases;
}
