/*
 * Edits one exercise's breathing pattern in place. setExercise takes a WorkoutExercise, maps each
 * step's ratio to a position in fixed option lists and shows those values. The arrow handlers move
 * the positions with wraparound and write the chosen ratio back into the exercise's steps, adding
 * or removing the optional retain steps. After each change, updateUI rewrites the labels and
 * re-renders a dial texture shown on patternPie. The lists and renderer are built lazily by
 * initData, which both appIsReady and setExercise call, so either may run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SessionEditViewController : MonoBehaviour
{
		public SpriteText sessionLabel;
		public SpriteText durationLabel;
		public SpriteText pauseDurationLabel;
		public SpriteText inhaleCountLabel;
		public SpriteText inhaleRetainCountLabel;
		public SpriteText exhaleCountLabel;
		public SpriteText exhaleRetainCountLabel;
		public GameObject patternPie;
		
		private int inhaleIdx_;
		private List<string> inhaleCounts_;
		
		private int inhaleRetainIdx_;
		private List<string> inhaleRetainCounts_;
		
		private int exhaleIdx_;
		private List<string> exhaleCounts_;
		
		private int exhaleRetainIdx_;
		private List<string> exhaleRetainCounts_;
		
		/// <summary>
		/// durations_ holds "1" to "30" and pauseDurations_ holds "0" to "120"; their indices only
		/// drive labels and are never written to the exercise.
		/// </summary>
		private int durationIdx_;
		private List<string> durations_;
		
		private int pauseIdx_;
		private List<string> pauseDurations_;
		
		private string sessionName_;
		private int exerciseNum_;
		private WorkoutExercise activeExercise_;
		
		private DialRenderer pieRenderer_;
	
		public void Start()
		{
		}

		private void initData()
		{
			// The body runs once: a non-null durations_ marks that every list and the renderer
			// already exist.
			if (durations_==null) {
				durations_ = new List<string>();
				for (int i=0; i < 30; i++) {
					durations_.Add((i+1).ToString());
				}
				
				pauseDurations_ = new List<string>();
				for (int i=0; i < 25; i++) {
					// i*5 for i from 0 to 24 gives 0, 5, ..., 120.
					pauseDurations_.Add((i*5).ToString());
				}
				
				
				inhaleCounts_ = new List<string>() { "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12" };
				
				// "-" at index 0 of each retain list stands for an absent retain step; the other
				// entries are ratios. The inhale retain list also allows 14 to 24.
				inhaleRetainCounts_ = new List<string>() { "-", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "14", "15", "16", "18", "20", "24" };
				
				exhaleCounts_ = new List<string>() { "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12" };
				
				exhaleRetainCounts_ = new List<string>() { "-", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12" };
				
				pieRenderer_ = new DialRenderer(256, true, 1);
				pieRenderer_.skin=GameObject.Find("Application").GetComponent<ApplicationController>().activeSkin;
				// The dial draws into pieRenderer_.texture, which becomes patternPie's main
				// texture, so every later render() changes what patternPie shows.
				patternPie.renderer.material.mainTexture =  pieRenderer_.texture;
			}
		}

		public void appIsReady()
		{
			initData();
		}
		
		public void setExercise (string sessionName, int exerciseNum, WorkoutExercise ex)
		{
			initData();
			sessionName_=sessionName;
			exerciseNum_=exerciseNum;
			activeExercise_=ex;
			// Every index starts at 0. A missing retain step therefore shows "-", and duration and
			// pause always show "1 minutes" and "0 seconds" for a newly set exercise.
			durationIdx_=0; pauseIdx_=0;
			inhaleIdx_=0;inhaleRetainIdx_=0;exhaleIdx_=0;exhaleRetainIdx_=0;
			// Each step's class picks the list in which its ratio text is looked up; an inhale
			// ratio of 4 becomes "4" at index 2 of inhaleCounts_. If several steps share a class,
			// the last one sets the index.
			for (int i=0; i < ex.steps.Count;i++) 
			{ 
				if ((ex.steps[i] as InhaleActivity) != null)  inhaleIdx_=indexForStringInList((ex.steps[i].ratio).ToString(),inhaleCounts_);			
				if ((ex.steps[i] as InhaleRetainActivity) != null)  inhaleRetainIdx_=indexForStringInList(ex.steps[i].ratio.ToString(),inhaleRetainCounts_);
				if ((ex.steps[i] as ExhaleActivity) != null) exhaleIdx_=indexForStringInList(ex.steps[i].ratio.ToString(),exhaleCounts_);
				if ((ex.steps[i] as ExhaleRetainActivity) != null) exhaleRetainIdx_=indexForStringInList(ex.steps[i].ratio.ToString(),exhaleRetainCounts_);
				// Also rewrites each step's duration as 1.25 times its ratio (ratio 4 gives 5), so
				// the exercise passed in is changed.
				ex.steps[i].duration=ex.steps[i].ratio*1.25f;
			} 
			updateUI ();
		}
		
	
		/// <summary>
		/// Returns the first index whose text equals str exactly, or -1, and logs every lookup.
		/// </summary>
		private int indexForStringInList(string str, List<string> lst)
		{
			int _idx = -1;
			for (int i=0; _idx==-1 && i < lst.Count; i++)
			{
				if (lst[i]==str) {
					_idx=i;
				}
			}		
			Debug.Log("indexForStringInList:"+str+" - "+_idx);
			return _idx;
		}
		
		private void updatePatternPie()
		{
			// Renders from activeExercise_, so setExercise must have run first.
			pieRenderer_.exercise = activeExercise_;
			pieRenderer_.render();
		}
		
		// returns false if the step doesn't exist
		private bool updateStep(string type, int ratio)
		{
			// _idx holds the ratio written, not a step index. Ratios from the option lists are at
			// least 2, so any match moves it off -1 and ends the loop after the first matching
			// step.
			int _idx = -1;
			for (int i=0;_idx==-1 && i < activeExercise_.steps.Count; i++)
			{
				// set the ratio based on type found
				if (type=="inhale" && (activeExercise_.steps[i] as InhaleActivity) != null) { activeExercise_.steps[i].ratio = ratio; _idx=ratio; }
				if (type=="inhaleretain" && (activeExercise_.steps[i] as InhaleRetainActivity) != null) { activeExercise_.steps[i].ratio = ratio; _idx=ratio; }
				if (type=="exhale" && (activeExercise_.steps[i] as ExhaleActivity) != null) {activeExercise_.steps[i].ratio=ratio; _idx=ratio;};
				if (type=="exhaleretain" && (activeExercise_.steps[i] as ExhaleRetainActivity) != null) {activeExercise_.steps[i].ratio = ratio; _idx=ratio;}
				if (_idx!=-1) {		
					// Same 1.25-per-ratio rule as setExercise and addStep: a ratio of 8 gives a
					// duration of 10.
					activeExercise_.steps[i].duration=activeExercise_.steps[i].ratio*1.25f;
				}
			}
			
			return !(_idx==-1);
		}
		
		/// <summary>
		/// Removes only the first step of the given type, since the loop ends as soon as one is
		/// removed. Returns whether a step was removed.
		/// </summary>
		private bool removeStep(string type)
		{
				int _idx = -1;
				for (int i=0;_idx==-1 && i < activeExercise_.steps.Count; i++)
				{
					if (type=="inhale" && (activeExercise_.steps[i] as InhaleActivity) != null) _idx=i;
					if (type=="inhaleretain" && (activeExercise_.steps[i] as InhaleRetainActivity) != null) _idx=i;
					if (type=="exhale" && (activeExercise_.steps[i] as ExhaleActivity) != null) _idx=i;
					if (type=="exhaleretain" && (activeExercise_.steps[i] as ExhaleRetainActivity) != null) _idx=i;
					if (_idx!=-1) {		
						activeExercise_.steps.RemoveAt(_idx);
					}
				}
			
				return !(_idx==-1);
		}
		
		/// <summary>
		/// Gives the index of the first step whose class matches type, or -1.
		/// </summary>
		private int stepIndexForType(string type)
		{
				int _idx = -1;
				for (int i=0;_idx==-1 && i < activeExercise_.steps.Count; i++)
				{
					if (type=="inhale" && (activeExercise_.steps[i] as InhaleActivity) != null) _idx=i;
					if (type=="inhaleretain" && (activeExercise_.steps[i] as InhaleRetainActivity) != null) _idx=i;
					if (type=="exhale" && (activeExercise_.steps[i] as ExhaleActivity) != null) _idx=i;
					if (type=="exhaleretain" && (activeExercise_.steps[i] as ExhaleRetainActivity) != null) _idx=i;			
				}			
				return _idx;
		}
		
		/// <summary>
		/// Handles only the two retain types, inserting each directly after the first inhale or
		/// exhale step with duration ratio*1.25. If that step is missing, or type is anything else,
		/// nothing is inserted, yet true is returned on every path.
		/// </summary>
		private bool addStep(string type, int ratio)
		{
			int idx;
			if (type=="inhaleretain") {
				if ((idx = stepIndexForType("inhale")) != -1) 
				{
					activeExercise_.steps.Insert(idx+1,new InhaleRetainActivity("inhaleretain", ratio*1.25f, ratio));
				}
			}
			if (type=="exhaleretain") 
			{
				if ((idx = stepIndexForType("exhale")) != -1) 
				{
					activeExercise_.steps.Insert(idx+1,new ExhaleRetainActivity("exhaleretain", ratio*1.25f, ratio));
				}
			}
			return true;
		}
		
		/// <summary>
		/// Indexes every list with its current position, so it needs initData and setExercise to
		/// have run.
		/// </summary>
		private void updateUI()
		{
			sessionLabel.Text = sessionName_ + " - Exercise " + exerciseNum_;
			durationLabel.Text = durations_[durationIdx_] + " minutes";
			pauseDurationLabel.Text = pauseDurations_[pauseIdx_] + " seconds";
			inhaleCountLabel.Text = inhaleCounts_[inhaleIdx_];
			inhaleRetainCountLabel.Text = inhaleRetainCounts_[inhaleRetainIdx_];
			exhaleCountLabel.Text = exhaleCounts_[exhaleIdx_];
			exhaleRetainCountLabel.Text = exhaleRetainCounts_[exhaleRetainIdx_];
			updatePatternPie();
		}
		
		
		/// <summary>
		/// Inhale and exhale arrows wrap over their lists and only update an existing step; with no
		/// such step the exercise stays as it is while the label still moves.
		/// </summary>
		public void didSelectInhaleLeft ()
		{
			inhaleIdx_ = (inhaleIdx_-1 < 0)?inhaleCounts_.Count-1:inhaleIdx_-1;
			updateStep("inhale", Int32.Parse(inhaleCounts_[inhaleIdx_]));
			updateUI();
		}
	
		public void didSelectInhaleRight ()
		{
			inhaleIdx_ = (inhaleIdx_+1 > inhaleCounts_.Count-1)?0:inhaleIdx_+1;
			updateStep("inhale", Int32.Parse(inhaleCounts_[inhaleIdx_]));	
			updateUI();
		}
		
		public void didSelectInhaleRetainLeft ()
		{
			inhaleRetainIdx_ = (inhaleRetainIdx_-1 < 0)?inhaleRetainCounts_.Count-1:inhaleRetainIdx_-1;
			// Landing on "-" removes the retain step; any number updates the existing step or, if
			// none exists, adds one. For example, moving right from "-" to "2" with no retain step
			// inserts an InhaleRetainActivity with ratio 2 and duration 2.5 after the inhale step.
			if (inhaleRetainCounts_[inhaleRetainIdx_]=="-") 
			{
				removeStep("inhaleretain");
			} else {
				if (!updateStep("inhaleretain", Int32.Parse(inhaleRetainCounts_[inhaleRetainIdx_])))
				addStep("inhaleretain", Int32.Parse(inhaleRetainCounts_[inhaleRetainIdx_]));
			};
			updateUI();
		}
		
		public void didSelectInhaleRetainRight ()
		{
			inhaleRetainIdx_ = (inhaleRetainIdx_+1 > inhaleRetainCounts_.Count-1)?0:inhaleRetainIdx_+1;
			if (inhaleRetainCounts_[inhaleRetainIdx_]=="-") 
			{
				removeStep("inhaleretain");
			} else {
				if (!updateStep("inhaleretain", Int32.Parse(inhaleRetainCounts_[inhaleRetainIdx_])))
				addStep("inhaleretain", Int32.Parse(inhaleRetainCounts_[inhaleRetainIdx_]));
			};
			updateUI();
		}
		
		
		public void didSelectExhaleLeft ()
		{
			exhaleIdx_ = (exhaleIdx_-1 < 0)?exhaleCounts_.Count-1:exhaleIdx_-1;
			updateStep("exhale", Int32.Parse(exhaleCounts_[exhaleIdx_]));
			updateUI();
		}
	
		public void didSelectExhaleRight ()
		{
			exhaleIdx_ = (exhaleIdx_+1 > exhaleCounts_.Count-1)?0:exhaleIdx_+1;
			updateStep("exhale", Int32.Parse(exhaleCounts_[exhaleIdx_]));	
			updateUI();
		}
		
		public void didSelectExhaleRetainLeft ()
		{
			// Same flow for exhale retain; left from index 0 wraps to "12" at the end of the list.
			exhaleRetainIdx_ = (exhaleRetainIdx_-1 < 0)?exhaleRetainCounts_.Count-1:exhaleRetainIdx_-1;
			if (exhaleRetainCounts_[exhaleRetainIdx_]=="-") 
			{
				removeStep("exhaleretain");
			} else {
				if (!updateStep("exhaleretain", Int32.Parse(exhaleRetainCounts_[exhaleRetainIdx_])))
				addStep("exhaleretain", Int32.Parse(exhaleRetainCounts_[exhaleRetainIdx_]));
			};
			updateUI();
		}
		
		public void didSelectExhaleRetainRight ()
		{
			exhaleRetainIdx_ = (exhaleRetainIdx_+1 > exhaleRetainCounts_.Count-1)?0:exhaleRetainIdx_+1;
			if (exhaleRetainCounts_[exhaleRetainIdx_]=="-") 
			{
				removeStep("exhaleretain");
			} else {
				if (!updateStep("exhaleretain", Int32.Parse(exhaleRetainCounts_[exhaleRetainIdx_])))
				addStep("exhaleretain", Int32.Parse(exhaleRetainCounts_[exhaleRetainIdx_]));
			};
			updateUI();
		}
		
		
		/// <summary>
		/// Duration and pause arrows wrap over their lists and only change the labels.
		/// </summary>
		public void didSelectDurationLeft ()
		{
			durationIdx_ = (durationIdx_-1 < 0)?durations_.Count-1:durationIdx_-1;
			updateUI();
		}
	
		public void didSelectDurationRight ()
		{
			durationIdx_ = (durationIdx_+1 > durations_.Count-1)?0:durationIdx_+1;
			updateUI();
		}
		
		
		public void didSelectPauseLeft ()
		{
			pauseIdx_ = (pauseIdx_-1 < 0)?pauseDurations_.Count-1:pauseIdx_-1;
			updateUI();
		}
	
		public void didSelectPauseRight ()
		{
			pauseIdx_ = (pauseIdx_+1 > pauseDurations_.Count-1)?0:pauseIdx_+1;
			updateUI();
		}
	
}
