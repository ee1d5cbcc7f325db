/*
 * Pairs a session with its options and estimates running time from each exercise's step time and
 * repetitions.
 */
using UnityEngine;

public class Workout {

		private float duration_ = 0; // seconds
		private WorkoutSession session_;
		private WorkoutOptions options_;
		
		public Workout() {
			this.session = null;
			this.options = null;
		}
		
		/// <summary>
		/// The session must be set first. Pre, post and pause durations are left out, so 30 seconds
		/// of steps times 3 repetitions adds 90.
		/// </summary>
		public float duration() {
			
			float duration = 0;
			
			foreach(WorkoutExercise exercise in this.session_.exercises) {
				duration += (exercise.duration() * exercise.repetitions);
			}
			
			return duration;
		}
		
		// getters and setters
		
		public WorkoutSession session {
			get {
				return this.session_;
			}
			set {
				this.session_ = value;
			}
		}
		
		public WorkoutOptions options {
			get {
				return this.options_;
			}
			set {
				this.options_ = value;
			}
		}
}
