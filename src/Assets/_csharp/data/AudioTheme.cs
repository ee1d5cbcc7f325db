// music not working with prefs change
public class AudioTheme { 
    /// <summary>
    /// The constructor is private, so code outside the class creates instances only through
    /// themeFromName.
    /// </summary>
    private AudioTheme() { 
        themeName_ = "defaultThemeName"; 
    }
    private string themeName_;
    public string themeName {
        get { return themeName_; }
        set { themeName_ = value; }
    }

    public static AudioTheme themeFromName(string name) {
        // The object initializer runs after the constructor, so the default name is replaced by
        // the given one.
        return new AudioTheme {themeName = name};
    }
}
