/// <summary>
/// An inhale step; its name, duration and ratio pass to ActivityStep unchanged.
/// </summary>
public class InhaleActivity : ActivityStep {
    public InhaleActivity(string name, float duration, int ratio) : base(name, duration, ratio) {
    }

    protected override string kind {
        get { return "inhale"; }
    }
}
