/// <summary>
/// The two feature modes the app can run in: free or full.
/// </summary>
public enum AppFeatureMode { free, full }
