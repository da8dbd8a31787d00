/// <summary>
/// Holds player settings and the current save name, with defaults.
/// </summary>
public class SettingsSaveController
{
    public float brightness = 1;
    public float volume = 1;
    public float fxVolume = 1;
    public string language = "default";
    public string currentSave = "save";
}
