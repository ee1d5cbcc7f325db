/// <summary>
/// An exhale step; its name, duration and ratio pass to ActivityStep unchanged.
/// </summary>
public class ExhaleActivity : ActivityStep {
    public ExhaleActivity(string name, float duration, int ratio) : base(name, duration, ratio) {
    }

    protected override string kind {
        get { return "exhale"; }
    }
}
