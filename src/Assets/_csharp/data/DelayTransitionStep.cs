/// <summary>
/// A pause step of the given length, named "delay", with ratio 1.
/// </summary>
public class DelayTransitionStep : ActivityStep {
    public DelayTransitionStep(float duration) : base("delay", duration, 1) {
    }

    protected override string kind {
        get { return "delayTransition"; }
    }
}
