/*
 * Playback options for a workout: an audio theme, which is null until set, and a primary visual
 * cue name that defaults to "dial".
 */
using UnityEngine;

public class WorkoutOptions {
		private AudioTheme audioTheme_;
    private string primaryVisualCue_;

		public WorkoutOptions() {
			this.audioTheme = null;
      this.primaryVisualCue = "dial";
		}
		
		// getters and setters
		
		public AudioTheme audioTheme {
			get {
				return this.audioTheme_;	
			}
			set {
				this.audioTheme_ = value;	
			}
		}
		

    public string primaryVisualCue {
			get {
				return this.primaryVisualCue_;
			}
			set {
				this.primaryVisualCue_ = value;
			}
		}

}
