/*
 * Drives a settings panel for music style, scene, language, delay between steps, chimes and two
 * volume sliders. Start reads the saved values from UserOptionsManager.sharedManager and the sound
 * packs from the ApplicationController on the "Application" object, then fills the labels and
 * controls. The music, scene, language and delay arrows each move a private index through a choice
 * list with wraparound, update the label and report the new value to ApplicationController; only
 * the delay handlers also write the option store directly. When the panel is shown, its static
 * texts are relabelled in the active language and the slider values are applied again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicViewController : MonoBehaviour
{
		public SpriteText languageText;
		public SpriteText languageValue;
		public SpriteText styleText;
		public SpriteText foregroundVolText;
		public SpriteText backgroundVolText;
		public SpriteText chimeBetweenExercisesText;
		public SpriteText chimeAtEndOfWorkoutText;
		
		public SpriteText sceneLabel;
		
		public SpriteText musicLabel;
		public UISlider foregroundVol;
		public UISlider backgroundVol;
		public UIStateToggleBtn chimeAtEnd;
		public UIStateToggleBtn chimeBetween;
		
		private int musicIdx_;
		private SoundPack[] soundPacks_;
		private List<string> choices_;
		
		private int sceneIdx_;
		private List<string> sceneChoices_;
		
		private int langIdx_;
		private List<string> languageChoices_;
		
		public SpriteText delayLabel;
		private int delayIdx_ = 0;

		public void Start() 
		{
			soundPacks_ = GameObject.Find("Application").GetComponent<ApplicationController>().soundPacks;
			
			// The stored style name is matched against pack names to get the starting position in
			// soundPacks_.
			musicIdx_ = soundPackIndexFromName(UserOptionsManager.sharedManager.musicStyle);
			musicLabel.Text = soundPacks_[musicIdx_].packName;
			
			delayIdx_ = UserOptionsManager.sharedManager.delay;
			delayLabel.Text = (delayIdx_).ToString()+" sec";
			
			sceneChoices_ = new List<string>() { "beach", "dojo" };
			// The stored scene value is used directly as an index into sceneChoices_, so it has to
			// be 0 or 1.
			sceneIdx_ = UserOptionsManager.sharedManager.scene;
			sceneLabel.Text = sceneChoices_[sceneIdx_];
			
			languageChoices_ = new List<string>() { "english", "deutsch" };
			// "espanol" is offered only outside the free feature mode, so later languages shift by
			// one between modes: "francais" is index 2 in free mode and 3 otherwise.
			if(GameObject.Find("Application").GetComponent<ApplicationController>().appFeatureMode != AppFeatureMode.free ) languageChoices_.Add("espanol");
			languageChoices_.Add( "francais" );
			languageChoices_.Add( "nederlandse" );
			languageChoices_.Add( "italiano" );
			// A saved language missing from the list, such as "espanol" in free mode, gives -1,
			// which Mathf.Max turns into 0, so the selector falls back to "english".
			langIdx_ = Mathf.Max(0, languageIndexFromName(UserOptionsManager.sharedManager.language));
			languageValue.Text = languageChoices_[langIdx_];
		
			// A stored 1 means on and any other value means off; "Checked" is also the state name
			// the chime handlers compare against.
			chimeAtEnd.SetToggleState(UserOptionsManager.sharedManager.chimeAtEndOfWorkout==1?"Checked":"Unchecked");
			chimeBetween.SetToggleState(UserOptionsManager.sharedManager.chimeBetweenExercise==1?"Checked":"Unchecked");
			
			foregroundVol.Value=UserOptionsManager.sharedManager.foregroundVolume;
			backgroundVol.Value=UserOptionsManager.sharedManager.backgroundVolume;
		}

		/// <summary>
		/// Relabels the static texts from the active LanguagePack and starts the coroutine that
		/// applies the stored volumes to the sliders again.
		/// </summary>
		public void panelDidBecomeActive(UIPanel panel)
		{
			languageDidChange(GameObject.Find("Application").GetComponent<ApplicationController>().activeLanguage);
			StartCoroutine(brokenSliderFix());
		}

		/// <summary>
		/// Writes the stored volumes to both sliders now and again one frame later, because Unity
		/// resumes a coroutine that yields a plain value on the next frame.
		/// </summary>
		IEnumerator brokenSliderFix()
		{
			foregroundVol.Value = UserOptionsManager.sharedManager.foregroundVolume;
			backgroundVol.Value = UserOptionsManager.sharedManager.backgroundVolume;
			yield return 1;
			foregroundVol.Value = UserOptionsManager.sharedManager.foregroundVolume;
			backgroundVol.Value = UserOptionsManager.sharedManager.backgroundVolume;
		}
		
		private void languageDidChange(LanguagePack newLang)
		{
			languageText.Text=newLang.language;
			styleText.Text=newLang.style;
			foregroundVolText.Text=newLang.foregroundVolume;
			backgroundVolText.Text=newLang.backgroundVolume;
			
			chimeBetweenExercisesText.Text = newLang.chimeBetweenExercises;
			chimeAtEndOfWorkoutText.Text = newLang.chimeAtEndOfWorkout;
			
		}
		
		/// <summary>
		/// Returns the index of the first exact match in languageChoices_, or -1. The loop
		/// condition stops once a match is found, and the list must already be built by Start.
		/// </summary>
		private int languageIndexFromName(string nm)
		{
			int _idx = -1;
			for (int i=0;_idx==-1 && i < languageChoices_.Count; i++)
			{
				if (languageChoices_[i]==nm) {
					_idx=i;
				}
			}
			return _idx;
		}
		
		/// <summary>
		/// Finds a pack by packName in the same way and returns -1 when no pack has that name.
		/// </summary>
		private int soundPackIndexFromName(string nm)
		{
			int _idx = -1;
			for (int i=0;_idx==-1 && i < soundPacks_.Length; i++)
			{
				if (soundPacks_[i].packName==nm) {
					_idx=i;
					break;
				}
			}
			return _idx;
		}

		/// <summary>
		/// The delay runs from 0 to 120 seconds in 1-second steps and wraps, so 120 + 1 becomes 0.
		/// The new value is stored in the options and also sent to ApplicationController.
		/// </summary>
		public void delayDidSelectRight()
		{
			delayIdx_ = (delayIdx_+1 >120)?0:delayIdx_+1;
			delayLabel.Text = (delayIdx_).ToString() + " sec";
			UserOptionsManager.sharedManager.delay = delayIdx_;
			GameObject.Find("Application").GetComponent<ApplicationController>().delayDidChange (delayIdx_);
		}
		
		public void delayDidSelectLeft()
		{
			// 0 - 1 wraps to 120.
			delayIdx_ = (delayIdx_-1 <0)?120:delayIdx_-1;
			delayLabel.Text = (delayIdx_).ToString() + " sec";
			UserOptionsManager.sharedManager.delay = delayIdx_;
			GameObject.Find("Application").GetComponent<ApplicationController>().delayDidChange (delayIdx_);
		}

		/// <summary>
		/// Scene arrows wrap over sceneChoices_ and pass both the scene name and its index to
		/// ApplicationController.
		/// </summary>
		public void sceneDidSelectLeftButton()
		{
			sceneIdx_ = (sceneIdx_-1 < 0)?sceneChoices_.Count-1:sceneIdx_-1;
			sceneLabel.Text = sceneChoices_[sceneIdx_];
			GameObject.Find("Application").GetComponent<ApplicationController>().sceneDidChange (sceneChoices_[sceneIdx_], sceneIdx_);
		}
	
		public void sceneDidSelectRightButton()
		{
			sceneIdx_ = (sceneIdx_+1 > sceneChoices_.Count-1)?0:sceneIdx_+1;
			sceneLabel.Text = sceneChoices_[sceneIdx_];
			GameObject.Find("Application").GetComponent<ApplicationController>().sceneDidChange(sceneChoices_[sceneIdx_], sceneIdx_);
		}
	

		/// <summary>
		/// Language arrows wrap over languageChoices_ and pass the name to
		/// ApplicationController.languageDidChange. That call is separate from this class's private
		/// languageDidChange(LanguagePack), which only relabels.
		/// </summary>
		public void languageDidSelectLeftButton()
		{
			langIdx_ = (langIdx_-1 < 0)?languageChoices_.Count-1:langIdx_-1;
			languageValue.Text = languageChoices_[langIdx_];
			GameObject.Find("Application").GetComponent<ApplicationController>().languageDidChange(languageChoices_[langIdx_]);
		}
	
		public void languageDidSelectRightButton()
		{
			langIdx_ = (langIdx_+1 > languageChoices_.Count-1)?0:langIdx_+1;
			languageValue.Text = languageChoices_[langIdx_];
			GameObject.Find("Application").GetComponent<ApplicationController>().languageDidChange(languageChoices_[langIdx_]);
		}
		
	    /// <summary>
	    /// Music arrows wrap over soundPacks_ and report the selected pack's name.
	    /// </summary>
	    public void musicDidSelectLeftButton()
		{			
			musicIdx_ = (musicIdx_-1 < 0)?soundPacks_.Length-1:musicIdx_-1;
			musicLabel.Text = soundPacks_[musicIdx_].packName;
			
			GameObject.Find("Application").GetComponent<ApplicationController>().musicStyleDidChange(soundPacks_[musicIdx_].packName);
		}
		
		public void musicDidSelectRightButton()
		{
			musicIdx_ = (musicIdx_+1 > soundPacks_.Length-1)?0:musicIdx_+1;
			musicLabel.Text = soundPacks_[musicIdx_].packName;
			
			GameObject.Find("Application").GetComponent<ApplicationController>().musicStyleDidChange(soundPacks_[musicIdx_].packName);
		}

		/// <summary>
		/// Volume buttons move the slider by 0.1 and then report the slider's resulting Value.
		/// </summary>
		private void bgVolumeDidSelectLeftButton ()
		{
			backgroundVol.Value -= .1f;
			didChangeBackgroundVolume();
		}
	
		private void bgVolumeDidSelectRightButton ()
		{
			backgroundVol.Value += .1f;
			didChangeBackgroundVolume();
		}
		
		private void fgVolumeDidSelectRightButton ()
		{
			foregroundVol.Value += .1f;
			didChangeForegroundVolume();
		}
		
		private void fgVolumeDidSelectLeftButton ()
		{
			foregroundVol.Value -= .1f;
			didChangeForegroundVolume();
		}

		/// <summary>
		/// Waits one frame, then reports v. That is the value captured when the coroutine started,
		/// not the slider's value at the later moment.
		/// </summary>
		private IEnumerator propagateForegroundChange(float v)
		{
			yield return 0;
			GameObject.Find("Application").GetComponent<ApplicationController>().foregroundVolumeDidChange(v);
			yield return 0; 
		}

		/// <summary>
		/// Coroutines can only be started on an active GameObject, so an inactive panel reports the
		/// volume at once instead of one frame later.
		/// </summary>
		public void didChangeForegroundVolume ()
		{
			if (gameObject.active) {
				StartCoroutine(propagateForegroundChange(foregroundVol.Value));
				return;
			}
			GameObject.Find("Application").GetComponent<ApplicationController>().foregroundVolumeDidChange(foregroundVol.Value);
		}
		
		
		private IEnumerator propagateBackgroundChange(float v)
		{
			yield return 0;
			GameObject.Find("Application").GetComponent<ApplicationController>().backgroundVolumeDidChange(v);
			yield return 0; 
		}
		/// <summary>
		/// Background counterpart of didChangeForegroundVolume, with the same split between active
		/// and inactive panels.
		/// </summary>
		public void didChangeBackgroundVolume ()
		{
			if (gameObject.active) {
				StartCoroutine(propagateBackgroundChange(backgroundVol.Value));
				return;
			}
			GameObject.Find("Application").GetComponent<ApplicationController>().backgroundVolumeDidChange(backgroundVol.Value);
		}

	    public void didSelectPlaySample()
		{
			
		}

		/// <summary>
		/// Reports true exactly when the toggle's current state name is "Checked".
		/// </summary>
		public void chimeAtEndDidChange()
		{
			GameObject.Find("Application").GetComponent<ApplicationController>().chimeAtEndOfWorkoutDidChange(chimeAtEnd.StateName=="Checked");
		}
		

		public void chimeBetweenDidChange()
		{
			GameObject.Find("Application").GetComponent<ApplicationController>().chimeBetweenExerciseDidChange(chimeBetween.StateName=="Checked");
		}
}
