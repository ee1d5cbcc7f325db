/*
 * A shared factory wraps a session and its options into a new Workout; one instance is created
 * when the class loads and is exposed as sharedManager.
 */
using UnityEngine;

public class WorkoutManager {
    	private static readonly WorkoutManager _sharedInstance = new WorkoutManager();

		public WorkoutManager() {
		}
	
		public static WorkoutManager sharedManager {
			get {
				return _sharedInstance;
			}
		}
		
		public Workout createWorkout(WorkoutSession session, WorkoutOptions options) {
			
			Workout workout = new Workout();
			workout.session = session;
			workout.options = options;
			
			return workout;
		}
}
