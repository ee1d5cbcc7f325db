/*
 * Lists the custom workout sessions and the exercises of the selected one, and hands a tapped
 * exercise to SessionEditViewController. Start builds one Workout per custom session; the arrows
 * step through them without wrapping and rebuild the scroll list each time.
 */
using System.Collections.Generic;
using UnityEngine;

public class SessionsViewController : MonoBehaviour
{
		public SpriteText workoutLabel;
		
		public UIScrollList patternScrollList;
		public GameObject patternItemPrefab;
		public SessionEditViewController sessionEditor;
			
		private int workoutIdx_;
		private List<Workout> workouts_;
		
	
		public void Start()
		{
			workoutIdx_ = 0;
			workouts_ = new List<Workout>();
			foreach (WorkoutSession s in WorkoutSessionLibrary.sharedManager.customSessions())
				workouts_.Add(WorkoutManager.sharedManager.createWorkout(s, null));
			if (workouts_.Count > 0) updatePatterns();
			
			workoutLabel.Text = "My Daily Workout";
		}
		
		public void workoutDidSelectLeftButton()
		{
			if (workouts_ == null || workouts_.Count == 0) return;
			// Clamps at the ends instead of wrapping, so left from 0 stays at 0.
			workoutIdx_ = (workoutIdx_-1 < 0)?0:workoutIdx_-1;
			workoutLabel.Text = workouts_[workoutIdx_].session.name;
			updatePatterns();
		}
		
		public void workoutDidSelectRightButton()
		{
			if (workouts_ == null || workouts_.Count == 0) return;
			workoutIdx_ = (workoutIdx_+1 > workouts_.Count-1)?workouts_.Count-1:workoutIdx_+1;
			workoutLabel.Text = workouts_[workoutIdx_].session.name;
			updatePatterns();
		}

		private void updatePatterns()
		{
			patternScrollList.ClearList(true);
			for (int i=0; i < workouts_[workoutIdx_].session.exercises.Count; i++)
			{
				UIListButton item = (UIListButton)patternScrollList.CreateItem(patternItemPrefab, workouts_[workoutIdx_].session.exercises[i].name);
				// Each item keeps its exercise index in Data, so didSelectPattern can find that
				// exercise again.
				item.Data = i;
				item.AddValueChangedDelegate(didSelectPattern);
			}
			patternScrollList.RepositionItems();
		}

		private void didSelectPattern(IUIObject obj)
		{
			int i = (int)((UIListButton)obj).Data;
			// The editor gets the 1-based exercise number for its label and the exercise object
			// itself, which it edits in place.
			sessionEditor.setExercise(workouts_[workoutIdx_].session.name, i+1, workouts_[workoutIdx_].session.exercises[i]);
		}
}
