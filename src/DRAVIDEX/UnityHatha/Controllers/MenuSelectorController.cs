/*
 * Runs the main menu's tab bar, where six select methods each pick one of six panels and one panel
 * is shown at a time. On a switch it broadcasts panelDidBecomeInactive through the old panel
 * before hiding it, then shows the new panel and broadcasts panelDidBecomeActive. The info and log
 * controllers handle that message to refresh themselves. Each button's selIndicator child is shown
 * only for the selected page, and the menu returns to the courses page when it is about to
 * disappear.
 */
using UnityEngine;

public class MenuSelectorController : MonoBehaviour
{
    public UIButton coursesButton;
    public UIPanel coursesPanel;
    
    public UIButton logButton;
    public UIPanel logPanel;

    public UIButton musicButton;
    public UIPanel musicPanel;

    public UIButton communityButton;
    public UIPanel communityPanel;

    public UIButton infoButton;
    public UIPanel infoPanel;

    public UIButton sessionsButton;
    public UIPanel sessionsPanel;
    
    private Color activeColor_;
    private Color inactiveColor_;
    private UIPanel activePanel_;
    
    public void Start()
    {
        activePanel_ = null;
        
        // Both colors copy the courses button's material color with alpha set to 0, so every
        // button gets the same transparent tint and only the selIndicator child marks the
        // selection.
        activeColor_ = coursesButton.renderer.material.color;
        inactiveColor_ = coursesButton.renderer.material.color;
        activeColor_.a = inactiveColor_.a = 0;
        
        // Panels start hidden and activePanel_ is null, so the first activatePage shows courses
        // without sending an inactive broadcast.
        coursesPanel.gameObject.SetActiveRecursively(false);
        communityPanel.gameObject.SetActiveRecursively(false);
        logPanel.gameObject.SetActiveRecursively(false);
        musicPanel.gameObject.SetActiveRecursively(false);
        infoPanel.gameObject.SetActiveRecursively(false);
        sessionsPanel.gameObject.SetActiveRecursively(false);
        activatePage("courses");
    }
    
    private UIPanel panelForPage(string page)
    {
        UIPanel panel = null;
        if (page == "courses") {
            panel = coursesPanel;
        } else if (page == "log") {
            panel = logPanel;
        } else if (page == "music") {
            panel = musicPanel;
        } else if (page == "community") {
            panel = communityPanel;
        } else if (page == "info") {
            panel = infoPanel;
        } else if (page == "sessions") {
            panel = sessionsPanel;
        }
        return panel;
    }
    
    private void menuWillDisappear() 
    {
        activatePage("courses");
    }
    
    /// <summary>
    /// Deactivates whichever panel is passed in, together with its children.
    /// </summary>
    public void fadeOutDidComplete(UIPanel panel)
    {
        panel.gameObject.SetActiveRecursively(false);
    }
    
    private void activatePage(string page)
    {
        UIPanel panel = panelForPage(page);
        // Selecting the page already shown does nothing, so neither message is broadcast again.
        if (activePanel_ != panel) {
            if (activePanel_ != null) {
                // The inactive message goes out before deactivation, while the panel's objects are
                // still active to receive it; DontRequireReceiver lets panels without a handler
                // pass silently.
                activePanel_.gameObject.BroadcastMessage("panelDidBecomeInactive", activePanel_, SendMessageOptions.DontRequireReceiver);
                activePanel_.gameObject.SetActiveRecursively(false);
            }
            
            activePanel_ = panel;
    
            // active the panel
            activePanel_.gameObject.SetActiveRecursively(true);
            activePanel_.gameObject.BroadcastMessage("panelDidBecomeActive", activePanel_, SendMessageOptions.DontRequireReceiver);
            
            // update the colors
            coursesButton.renderer.material.color = (page == "courses")?activeColor_:inactiveColor_;
            coursesButton.transform.FindChild("selIndicator").gameObject.SetActiveRecursively((page=="courses")?true:false);
            
            logButton.renderer.material.color = (page == "log")?activeColor_:inactiveColor_;
            logButton.transform.FindChild("selIndicator").gameObject.SetActiveRecursively((page=="log")?true:false);

            musicButton.renderer.material.color = (page == "music")?activeColor_:inactiveColor_;
            musicButton.transform.FindChild("selIndicator").gameObject.SetActiveRecursively((page=="music")?true:false);
            
            communityButton.renderer.material.color = (page == "community")?activeColor_:inactiveColor_;
            communityButton.transform.FindChild("selIndicator").gameObject.SetActiveRecursively((page=="community")?true:false);

            infoButton.renderer.material.color = (page == "info")?activeColor_:inactiveColor_;
            infoButton.transform.FindChild("selIndicator").gameObject.SetActiveRecursively((page=="info")?true:false);

            sessionsButton.renderer.material.color = (page == "sessions")?activeColor_:inactiveColor_;
            sessionsButton.transform.FindChild("selIndicator").gameObject.SetActiveRecursively((page=="sessions")?true:false);
        }
    }
    
    public void didSelectCourses() {
        activatePage("courses");
    }
    
    public void didSelectSessions() {
        activatePage("sessions");
    }
    
    public void didSelectLog() {
        activatePage("log");
    }
    
    public void didSelectMusic() {
        activatePage("music");
    }
    
    public void didSelectCommunity() {
        activatePage("community");
    }
    
    public void didSelectInfo() {
        activatePage("info");
    }
}
