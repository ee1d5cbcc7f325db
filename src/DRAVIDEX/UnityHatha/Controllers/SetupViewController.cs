/*
 * Runs the workout setup screen: a pose carousel over seven exercise ids, beginner and normal
 * buttons for each pose, three breathing-difficulty button groups, and a pose detail panel whose
 * text is word-wrapped into a scroll list. currentPoseIndex_ is the shared state; it picks the
 * exercise id, the poseView frame, the entry in UserOptionsManager.exerciseModes (0 means beginner
 * or easy) and the session exercise. Handlers are private methods reached by message, and they
 * forward changes to the ApplicationController on the "Application" object. The detail panel opens
 * in steps: didSelectPose fills it and calls the controller's poseInfoWillAppear,
 * poseInfoWillAppear here scales it in, poseInfoWillDisappear scales it out, and
 * poseInfoDidDisappear resets it.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class SetupViewController : MonoBehaviour {

    public PackedSprite poseView;

    public GameObject beginnerPoseMode;
    public GameObject normalPoseMode;

    public GameObject normalSpriteTextDetail;
    public GameObject easySpriteTextDetail;

    public GameObject[] easyMode;
    public GameObject[] mediumMode;
    public GameObject[] hardMode;
    public SpriteText exerciseName;
    
    public GameObject stringItemPrefab;
    public GameObject exerciseDetail;
    
    public GameObject detailTextureRenderer;

    public GameObject menuActivator;
    
    /// <summary>
    /// Zero-based pose index; the arrow handlers wrap it using the frame count of poseView's first
    /// animation, not the length of exerciseNames_.
    /// </summary>
    private int currentPoseIndex_;
    
    private List<string> exerciseNames_;
    
    /// <summary>
    /// Tracks which detail label, easy or normal, is highlighted, so tapping the one already active
    /// does nothing.
    /// </summary>
    private bool isEasy;
    
    /// <summary>
    /// Keeps didSelectPose from repopulating the panel while it is open; poseInfoDidDisappear
    /// clears it.
    /// </summary>
    private bool poseDetailViewVisible_;

    // Use this for initialization
    public void Start () {
        poseDetailViewVisible_ = false;

        detailTextureRenderer.GetComponent<Camera>().enabled = false;

        // Each id's position in this list is the pose index used for poseView frames,
        // exerciseModes entries and session exercises.
        exerciseNames_ = new List<string>();
        exerciseNames_.Add("squat");
        exerciseNames_.Add("leg_lift");
        exerciseNames_.Add("triangle");
        exerciseNames_.Add("downward_dog");
        exerciseNames_.Add("bridge");
        exerciseNames_.Add("forward_bend");
        exerciseNames_.Add("floor_twist");
        
        currentPoseIndex_ = 0;
        
        setModeForPose(UserOptionsManager.sharedManager.exerciseModes[currentPoseIndex_] == 0 ? "beginner" : "normal");
        // Passing false restores the saved difficulty highlight without reporting it back to the
        // controller.
        setDifficultyModeWithIndex(UserOptionsManager.sharedManager.breathingDifficulty, false);
    }
    
    
    private void menuDidAppear(){
        // Labels are 1-based, e.g. index 2 shows "3. " followed by the localized triangle name.
        exerciseName.Text = (currentPoseIndex_+1).ToString() + ". " + exerciseIdToString(exerciseNames_[currentPoseIndex_]);
    }
    
    /// <summary>
    /// Maps an exercise id to its name in the active language; an unknown id yields "--".
    /// </summary>
    private string exerciseIdToString(string exId) {
        string retString = "--";
        
        ApplicationController appCont = (ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController");
        if(exId == "bridge") {retString = appCont.activeLanguage.bridge;}
        else if(exId == "downward_dog") {retString = appCont.activeLanguage.downwardDog;}
        else if(exId == "floor_twist") {retString = appCont.activeLanguage.floorTwist;}
        else if(exId == "forward_bend") {retString = appCont.activeLanguage.forwardBend;}
        else if(exId == "leg_lift") {retString = appCont.activeLanguage.legLift;}
        else if(exId == "squat") {retString = appCont.activeLanguage.squat;}
        else if(exId == "triangle") {retString = appCont.activeLanguage.triangle;}
        
        return retString;
        }
    
    /// <summary>
    /// Joins the localized detail parts with no separator, so any spaces or &lt;br&gt; tokens must
    /// already be in the parts; an unknown id, or a null or empty array, yields "--".
    /// </summary>
    private string detailIdToString(string detailId) {
        string retString = "--";
        
        ApplicationController appCont = (ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController");
        
        string[] parts = null;
        if(detailId == "bridge") parts = appCont.activeLanguage.bridgeDetail;
        else if(detailId == "downward_dog") parts = appCont.activeLanguage.downwardDogDetail;
        else if(detailId == "floor_twist") parts = appCont.activeLanguage.floorTwistDetail;
        else if(detailId == "forward_bend") parts = appCont.activeLanguage.forwardBendDetail;
        else if(detailId == "leg_lift") parts = appCont.activeLanguage.legLiftDetail;
        else if(detailId == "squat") parts = appCont.activeLanguage.squatDetail;
        else if(detailId == "triangle") parts = appCont.activeLanguage.triangleDetail;
        
        if (parts != null && parts.Length > 0) {
            retString = "";
            for (int i=0; i<parts.Length; i++) {
                retString += parts[i];
            }
        }
        
        return retString;
    }

    private void didSelectPose() {
        if(!poseDetailViewVisible_) {
            poseDetailViewVisible_= true;

            // Cleared first because populateScrollListWithString only appends, so otherwise a
            // previous pose's lines would remain.
            UIScrollList sl                                 = gameObject.transform.FindChild("ExerciseDetail").FindChild("TextScroller").GetComponent<UIScrollList>();
            sl.ClearList(true);
            
            easySpriteTextDetail.GetComponent<SpriteText>().Text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.easy;
            normalSpriteTextDetail.GetComponent<SpriteText>().Text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.normal;

            string detailString = detailIdToString(exerciseNames_[currentPoseIndex_]);
            // Wraps at 30 characters per line.
            populateScrollListWithString(sl, detailString, 30);
            gameObject.transform.FindChild("ExerciseDetail").FindChild("titleLabel").GetComponent<SpriteText>().Text
                = exerciseIdToString(exerciseNames_[currentPoseIndex_]);
            
            // Stored mode 0 highlights easy and anything else highlights normal; the active label
            // gets alpha 1, the other 0.3, and both keep their RGB.
            if (UserOptionsManager.sharedManager.exerciseModes[currentPoseIndex_] == 0) {
                easySpriteTextDetail.renderer.material.color = new Color(easySpriteTextDetail.renderer.material.color.r,easySpriteTextDetail.renderer.material.color.g,easySpriteTextDetail.renderer.material.color.b,1f);
                normalSpriteTextDetail.renderer.material.color = new Color(normalSpriteTextDetail.renderer.material.color.r,normalSpriteTextDetail.renderer.material.color.g,normalSpriteTextDetail.renderer.material.color.b,0.3f);
            } else {
                easySpriteTextDetail.renderer.material.color = new Color(easySpriteTextDetail.renderer.material.color.r,easySpriteTextDetail.renderer.material.color.g,easySpriteTextDetail.renderer.material.color.b,0.3f);
                normalSpriteTextDetail.renderer.material.color = new Color(normalSpriteTextDetail.renderer.material.color.r,normalSpriteTextDetail.renderer.material.color.g,normalSpriteTextDetail.renderer.material.color.b,1f);
            }

            isEasy = (UserOptionsManager.sharedManager.exerciseModes[currentPoseIndex_] == 0) ? true : false;
            
            // The menu activator stays hidden while details are open; poseInfoWillDisappear
            // switches it back on.
            menuActivator.SetActiveRecursively(false);
        
            ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).poseInfoWillAppear();
        }
    }
    
    /// <summary>
    /// Any panel becoming active switches off the detail view and its render camera.
    /// </summary>
    private void panelDidBecomeActive(UIPanel panel){
        exerciseDetail.SetActiveRecursively(false);
        detailTextureRenderer.GetComponent<Camera>().enabled = false;
    }
    
    private void closePoseWasHit(){
        ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).poseInfoWillDisappear();
    }
    
    private void poseInfoWillDisappear() {
        menuActivator.SetActiveRecursively(true);
    
        // Shrinks the panel to zero over 0.2 s, then iTween calls poseInfoDidDisappear on the
        // Application object rather than directly on this component.
        iTween.ScaleTo(exerciseDetail,iTween.Hash("scale",new Vector3(0f,0f,0f),"time",0.2f,"easetype",iTween.EaseType.linear,"oncompletetarget",GameObject.Find("Application"),"oncomplete","poseInfoDidDisappear"));
    }
    
    private void poseInfoDidDisappear(){
        poseDetailViewVisible_ = false;
        detailTextureRenderer.GetComponent<Camera>().enabled = false;
        exerciseDetail.SetActiveRecursively(false);
        // Full scale is restored after hiding because ScaleFrom in poseInfoWillAppear animates
        // from zero up to the object's current scale.
        exerciseDetail.transform.localScale = new Vector3(1f,1f,1f);
    }
    
    private void poseInfoWillAppear(){
        UIScrollList sl = gameObject.transform.FindChild("ExerciseDetail").FindChild("TextScroller").GetComponent<UIScrollList>();
        sl.RepositionItems();

        // Beginner poses are offset by 7, the pose count, so normal sends 0–6 and beginner sends
        // 7–13; e.g. bridge (index 4) in beginner mode sends 11. easyWasHitDetail uses the same
        // encoding.
        int easier = (UserOptionsManager.sharedManager.exerciseModes[currentPoseIndex_] == 0) ? 7 : 0;

        detailTextureRenderer.GetComponent<Camera>().enabled = true;
        exerciseDetail.SetActiveRecursively(true);
        
        // Grows from zero to the current scale over 0.35 s, and at the start sends the encoded
        // index to poseInfoDidAppear on the Application object.
        iTween.ScaleFrom(exerciseDetail,iTween.Hash("scale",new Vector3(0f,0f,0f),"time",0.35f,"easetype",iTween.EaseType.linear,"onstarttarget",GameObject.Find("Application"),"onstart","poseInfoDidAppear", "onstartparams", currentPoseIndex_ + easier));
    }
    
    private void didSelectPoseLeft() {
        // Wraps backwards: from 0 it jumps to the last frame, e.g. with 7 frames it goes 0 → 6.
        currentPoseIndex_              = ((currentPoseIndex_-1) < 0) ? (poseView.textureAnimations[0].spriteFrames.Length-1) : (currentPoseIndex_-1);
        exerciseName.Text       = (currentPoseIndex_+1).ToString() + ". " + exerciseIdToString(exerciseNames_[currentPoseIndex_]);
        
        // Shows the pose as a still by jumping to that frame of animation 0 and pausing.
        poseView.PlayAnim(0,currentPoseIndex_);
        poseView.PauseAnim();
        
        setModeForPose(UserOptionsManager.sharedManager.exerciseModes[currentPoseIndex_] == 0 ? "beginner" : "normal");
    }
    
    private void didSelectPoseRight() {
        // Wraps forwards: past the last frame it returns to 0, e.g. 6 → 0 with 7 frames.
        currentPoseIndex_       = ((currentPoseIndex_+1) > (poseView.textureAnimations[0].spriteFrames.Length-1)) ? 0 : (currentPoseIndex_+1);
        exerciseName.Text       = (currentPoseIndex_+1).ToString() + ". " + exerciseIdToString(exerciseNames_[currentPoseIndex_]);

        poseView.PlayAnim(0,currentPoseIndex_);
        poseView.PauseAnim();
        
        setModeForPose(UserOptionsManager.sharedManager.exerciseModes[currentPoseIndex_] == 0 ? "beginner" : "normal");
    }
    
    /// <summary>
    /// Only the exact strings "beginner" and "normal" light a button; any other value dims both.
    /// </summary>
    private void setModeForPose(string mode) {
        Color dimmedC = new Color(1f,1f,1f,0.3f);
        Color activeC = new Color(1f,1f,1f,1f);
        
        beginnerPoseMode.renderer.material.color = (mode == "beginner") ? activeC : dimmedC;
        normalPoseMode.renderer.material.color = (mode == "normal") ? activeC : dimmedC;
    }
    
    private void didSelectBeginnerPoseMode() {
        WorkoutSession session = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeWorkout.session;
        // The session's exercise list is indexed by the same pose index as exerciseNames_.
        WorkoutExercise exercise = session.exercises[currentPoseIndex_] as WorkoutExercise;
        
        isEasy = true;
        setModeForPose("beginner");
        ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).poseModeDidChangeForExerciseAtIndex(exercise, currentPoseIndex_, 0);
    }
    
    private void didSelectNormalPoseMode() {
        WorkoutSession session = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeWorkout.session;
        WorkoutExercise exercise = session.exercises[currentPoseIndex_] as WorkoutExercise;
        
        isEasy = false;
        setModeForPose("normal");
        ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).poseModeDidChangeForExerciseAtIndex(exercise, currentPoseIndex_, 1);
    }
    
    /// <summary>
    /// Acts only on an actual change; the controller receives the plain pose index for normal and
    /// the index plus 7 for easy.
    /// </summary>
    private void normalWasHitDetail () {
        if (isEasy) {
            easySpriteTextDetail.renderer.material.color = new Color(easySpriteTextDetail.renderer.material.color.r,easySpriteTextDetail.renderer.material.color.g,easySpriteTextDetail.renderer.material.color.b,0.3f);
            normalSpriteTextDetail.renderer.material.color = new Color(normalSpriteTextDetail.renderer.material.color.r,normalSpriteTextDetail.renderer.material.color.g,normalSpriteTextDetail.renderer.material.color.b,1f);
        
            isEasy = false;
        
            ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).detailDifficultyWasChange(currentPoseIndex_);
        }
    }
    
    private void easyWasHitDetail() {
        if (!isEasy) {
            easySpriteTextDetail.renderer.material.color = new Color(easySpriteTextDetail.renderer.material.color.r,easySpriteTextDetail.renderer.material.color.g,easySpriteTextDetail.renderer.material.color.b,1f);
            normalSpriteTextDetail.renderer.material.color = new Color(normalSpriteTextDetail.renderer.material.color.r,normalSpriteTextDetail.renderer.material.color.g,normalSpriteTextDetail.renderer.material.color.b,0.3f);
        
            isEasy = true;
        
            ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).detailDifficultyWasChange(currentPoseIndex_+7);        
        }
    }

    /// <summary>
    /// 0 maps to easy, 1 to medium, and any other value to hard.
    /// </summary>
    private void setDifficultyModeWithIndex (int idx, bool broadcastChange) {
        setDifficultyMode((idx == 0) ? "easy" : (idx == 1) ? "medium" : "hard", broadcastChange);
    }

    private void setDifficultyMode(string mode, bool broadcastChange) {
        Color dimmedC   = new Color(1f,1f,1f,0.3f);
        Color activeC   = new Color(1f,1f,1f,1f);

        // Any mode string other than "easy" or "medium" is reported as index 2.
        int difficultyIdx = (mode == "easy") ? 0 : (mode == "medium") ? 1 : 2;

        foreach (GameObject thisGameObject in easyMode) {
            thisGameObject.renderer.material.color = (mode == "easy") ? activeC : dimmedC;
        }

        foreach (GameObject thisGameObject in mediumMode) {
            thisGameObject.renderer.material.color = (mode == "medium") ? activeC : dimmedC;
        }

        foreach (GameObject thisGameObject in hardMode) {
            thisGameObject.renderer.material.color = (mode == "hard") ? activeC : dimmedC;
        }

        // Only user taps broadcast; Start passes false, so restoring the saved value is not
        // reported.
        if (broadcastChange) {
            ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).breathingDifficultyDidChange(difficultyIdx);
        }
    }

    private void didSelectEasyMode () {
        setDifficultyMode("easy", true);
    }

    private void didSelectMediumMode () {
        setDifficultyMode("medium", true);
    }

    private void didSelectHardMode () {
        setDifficultyMode("hard", true);
    }

    /// <summary>
    /// Greedy word wrap: the text is split on single spaces, and each word is appended while the
    /// line plus a space plus the word fits in charsPerLine; otherwise the line is emitted and the
    /// word starts the next one. A word longer than the limit still gets a line to itself. E.g.
    /// with 10, "aa bb cccccc" gives "aa bb" and "cccccc".
    /// </summary>
    private void populateScrollListWithString(UIScrollList list, string text, int charsPerLine) {
        string currentLineText      = ""; 
        string[] wordArray          = text.Split(new char[] {' '});     

        foreach (string thisWord in wordArray) {
            // The test counts the leading space carried from a line's first word, so trimmed lines
            // hold at most charsPerLine − 1 characters; a "<br>" token forces a break and is
            // itself dropped.
            if (thisWord == "<br>" || (currentLineText+" "+thisWord).Length > charsPerLine) {
                currentLineText         = currentLineText.Trim();
                list.CreateItem(stringItemPrefab, currentLineText);
                if (thisWord != "<br>") {
                    currentLineText = thisWord;
                } else {
                    currentLineText = "";
                }
            } else {
                currentLineText += " "+thisWord;
            }
        }
        
        // Emits the final partial line; after a trailing "<br>" it is empty, so no extra item is
        // added.
        if (currentLineText.Length > 0) {
            currentLineText         = currentLineText.Trim();
            list.CreateItem(stringItemPrefab, currentLineText);
        }
    }
}
