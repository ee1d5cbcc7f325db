/// <summary>
/// A hold-after-exhale step; Helper colours it with the skin's suspend colour.
/// </summary>
public class ExhaleRetainActivity : ActivityStep {
    public ExhaleRetainActivity(string name, float duration, int ratio) : base(name, duration, ratio) {
    }

    protected override string kind {
        get { return "exhaleRetain"; }
    }
}
