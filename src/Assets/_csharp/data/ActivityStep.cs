public abstract class ActivityStep : WorkoutStep { }
