/// <summary>
/// A hold-after-inhale step; Helper colours it with the skin's retain colour.
/// </summary>
public class InhaleRetainActivity : ActivityStep {
    public InhaleRetainActivity(string name, float duration, int ratio) : base(name, duration, ratio) {
    }

    protected override string kind {
        get { return "inhaleRetain"; }
    }
}
