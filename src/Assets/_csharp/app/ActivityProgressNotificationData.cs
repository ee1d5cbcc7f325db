/// <summary>
/// Plain holder pairing an arbitrary data object with elapsed time and exercise completion values.
/// </summary>
public class ActivityProgressNotificationData {
    public object data;
    public float elapsedTime;
    public float percentExerciseComplete;
}
