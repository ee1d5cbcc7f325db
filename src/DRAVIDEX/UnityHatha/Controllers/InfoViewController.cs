/*
 * Drives an information screen with five tabbed panels (video, poses, breathing, music, blog),
 * showing one at a time and marking its selector button. Each time the screen becomes active it
 * goes back to the video tab. On the first activation, or after the application language changes,
 * it also refills the poses, breathing and music text lists over several frames. The blog tab
 * fetches an RSS feed once through a component on the scene object named rssObject, then fills its
 * list with buttons that open each post's link. Text is split into list rows by a greedy word
 * wrapper that also honours <br> tokens.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class InfoViewController : MonoBehaviour
{
    public UIPanel videoPanel;
    public UIPanel posesPanel;
    public UIPanel breathingPanel;
    public UIPanel musicPanel;
    public UIPanel blogPanel;
    public UIStateToggleBtn videoSelector;
    public UIStateToggleBtn posesSelector;
    public UIStateToggleBtn breathingSelector;
    public UIStateToggleBtn musicSelector;
    public UIStateToggleBtn blogSelector;
    
    public SpriteText versionInfo;
    
    
    public GameObject stringItemPrefab;
    public GameObject buttonItemPrefab;
    
    /// <summary>
    /// Fraction of the scroll range moved per scroll press; the checks in the scroll methods accept
    /// a target up to 0.05 past either end of the 0..1 range.
    /// </summary>
    private const float SCROLLDISTANCE = 0.07f;
    /// <summary>
    /// Panel currently shown; null until the first activatePage call with a known page name.
    /// </summary>
    private UIPanel activePanel_;
    /// <summary>
    /// Feed entries from the last download, or a single entry holding an "error" key after a failed
    /// download; once non-empty, didSelectBlog does not request the feed again.
    /// </summary>
    private List<Dictionary<string, string>> blogPosts;
    /// <summary>
    /// True while a feed request is outstanding, so repeated blog taps do not start a second
    /// request.
    /// </summary>
    private bool blogLoading_ = false;
    /// <summary>
    /// Language name the page text was last built for; panelDidBecomeActive compares against it to
    /// decide whether to rebuild.
    /// </summary>
    private string lastLanguage_ = string.Empty;
    
    public void Start()
    {
        // All panels start hidden so that activatePage can show exactly one.
        activePanel_ = null;
        
        videoPanel.gameObject.SetActiveRecursively(false);
        posesPanel.gameObject.SetActiveRecursively(false);
        breathingPanel.gameObject.SetActiveRecursively(false);
        musicPanel.gameObject.SetActiveRecursively(false);
        blogPanel.gameObject.SetActiveRecursively(false);
        
        blogPosts = new List<Dictionary<string, string>>();
        
        activatePage("video");
    }

    /// <summary>
    /// Maps a tab name to its panel; any other name, such as "custom", yields null, which
    /// activatePage treats as no panel change.
    /// </summary>
    private UIPanel panelForPage(string page)
    {
        UIPanel panel = null;
        if (page == "video") {
            panel = videoPanel;
        } else if (page == "poses") {
            panel = posesPanel;
        } else if (page == "breathing") {
            panel = breathingPanel;
        } else if (page == "music") {
            panel = musicPanel;
        } else if (page == "blog") {
            panel = blogPanel;
        }
        return panel;
    }
    
    /// <summary>
    /// Builds one text page per frame, since each yield return 0 waits a frame, so list population
    /// is spread out rather than done all at once; the video page has no text to build.
    /// </summary>
    IEnumerator initPageText()
    {
        yield return 0;
        initPosesPage();
        yield return 0;
        initBreathingPage();
        yield return 0;
        initMusicPage();
        yield return 0;
        initBlogPage();
        yield return 0;
    }
    
    /// <summary>
    /// Hides the previous panel and shows the requested one only when they differ, then sets every
    /// selector so only the matching button shows Active; with an unknown name the panels stay as
    /// they are and all five selectors go Normal.
    /// </summary>
    private void activatePage(string page)
    {
        UIPanel panel = panelForPage(page);
        if (panel != null && activePanel_ != panel) {
            if (activePanel_ != null) {
                activePanel_.gameObject.SetActiveRecursively(false);
            }
            
            // activate the new panel
            panel.gameObject.SetActiveRecursively(true);
            
            activePanel_ = panel;
        }
        
        // update our highlights
        // update the buttons to show which is active
        videoSelector.SetToggleState(page == "video" ? "Active" : "Normal");
        posesSelector.SetToggleState(page == "poses" ? "Active" : "Normal");
        breathingSelector.SetToggleState(page == "breathing" ? "Active" : "Normal");
        musicSelector.SetToggleState(page == "music" ? "Active" : "Normal");
        blogSelector.SetToggleState(page == "blog" ? "Active" : "Normal");
    }
    
    // When the panel appears - cool!
    public void panelDidBecomeActive(UIPanel panel)
    {
        // The language pack comes from the ApplicationController on the scene object named
        // Application; the rebuild runs as a coroutine, so the lists fill over the next few
        // frames, after this method returns.
        LanguagePack language = GameObject.Find ("Application").GetComponent<ApplicationController>().activeLanguage;
        // if the language changed, or it is the first time, re-init the page text
        if (lastLanguage_ == string.Empty || lastLanguage_ != language.languageName) {
            lastLanguage_ = language.languageName;
            StartCoroutine(initPageText());
        }
        versionInfo.Text = "v: " + GameObject.Find ("Application").GetComponent<ApplicationController>().version;
        // Panels are set here explicitly because activatePage skips its show/hide step when the
        // video panel is already active; this way the video panel ends up visible and the others
        // hidden either way.
        videoPanel.gameObject.SetActiveRecursively(true);
        posesPanel.gameObject.SetActiveRecursively(false);
        breathingPanel.gameObject.SetActiveRecursively(false);
        musicPanel.gameObject.SetActiveRecursively(false);
        blogPanel.gameObject.SetActiveRecursively(false);
        activatePage("video");
    }
    
    public void didSelectVideo() 
    {
        activatePage("video");
    }

    public void didSelectPoses() 
    {
        activatePage("poses");
    }
    
    public void didSelectBreathing() 
    {
        activatePage("breathing");
    }

    public void didSelectMusic() 
    {
        activatePage("music");
    }

    public void didSelectBlog() 
    {
        // The feed is requested only if nothing has been received and no request is pending; the
        // result arrives through feedsDidFinish or feedsHadAnError, while the tab is shown
        // immediately in every case.
        if (blogPosts.Count == 0 && !blogLoading_) {
            blogLoading_ = true;
            InteractiveRSSUtility utility = GameObject.Find ("rssObject").GetComponent<InteractiveRSSUtility>();
            utility.getRSSUpdates("http://www.seltadex.com/blog?format=feed&type=rss",
                                  0, 
                                  feedsDidFinish, 
                                  feedsHadAnError);
            
        }
        activatePage("blog");
    }
    
    /// <summary>
    /// No panel is named "custom", so this leaves the current panel shown and sets all five
    /// selectors to Normal.
    /// </summary>
    public void didSelectCustom() 
    {
        activatePage("custom");
    }
    
    public void didSelectScrollDown() 
    {
        // Scrolls the active panel's child list named TextScroller by one step, skipping the step
        // if it would go past 1.05.
        UIScrollList scroller = activePanel_.transform.FindChild("TextScroller").GetComponent<UIScrollList>();
        if (scroller.ScrollPosition + SCROLLDISTANCE <= 1.05)
            scroller.ScrollPosition += SCROLLDISTANCE;
    }
    
    public void didSelectScrollUp() 
    {
        UIScrollList scroller = activePanel_.transform.FindChild("TextScroller").GetComponent<UIScrollList>();
        if (scroller.ScrollPosition - SCROLLDISTANCE >= -0.05f)
            scroller.ScrollPosition -= SCROLLDISTANCE;
    }
    
    /// <summary>
    /// List buttons built in feedsDidFinish carry their post link in Data, which is opened here.
    /// </summary>
    public void didClickButton(IUIObject obj) 
    {
        UIListButton b = (UIListButton) obj;
        Application.OpenURL((string)b.Data);
    }
    
    public void sendEmailWasPressed() 
    {
        Application.OpenURL("mailto:info@seltadex.com");
    }
    
    ////------------------------
    ////------------------------
    
    public void populateScrollListWithString(UIScrollList list, string text, int charsPerLine)
    {
       // Greedy word wrap: a word is appended while the line, counting the joining space, stays
       // within charsPerLine; a word that would overflow first emits the current line and starts
       // the next. With charsPerLine 10 and "aa bb cc dddd", the line grows to " aa bb cc" (9
       // chars); adding "dddd" would make 14, so "aa bb cc" is emitted and "dddd" becomes the
       // final row.
       string line = string.Empty;
       string[] chunks = text.Split(' ');
       // Existing items are removed first, so a rebuild after a language change replaces the old
       // text instead of appending.
       list.ClearList(true);
       
       // A word longer than charsPerLine is never split and becomes a row of its own; if it is the
       // first word, an empty row is emitted before it. A <br> token emits the current line, even
       // an empty one, and starts a blank line.
       foreach (string chunk in chunks) {
           if ((chunk == "<br>") || ((line + " " + chunk).Length > charsPerLine)) {
               list.CreateItem(stringItemPrefab, line.Trim());
               if (chunk != "<br>") {
                   line = chunk;
               } else {
                   line = string.Empty;
               }
           } else {
               line = line + " " + chunk;
           }
       }
       // add the last line
       if (line.Length > 0) {
           list.CreateItem(stringItemPrefab, line.Trim());
       }
    }
    
    private string formatTextForButtons(string text, int charsPerLine) 
    {
        // Keeps only the first line that fits, measured as in the wrapper above, and appends "..."
        // when a word would overflow or a <br> appears; the result can therefore exceed
        // charsPerLine by three characters. It keeps a leading space, which the caller trims.
        bool hit = false;
        string line = string.Empty;
        string ret = string.Empty;
        string[] chunks = text.Split(' ');
        
        foreach (string chunk in chunks) {
            if ((chunk == "<br>") || ((line + " " + chunk).Length > charsPerLine)) {
                // title is too long
                line += "...";
                ret += line;
                hit = true;
                break;
            } else {
                line = line + " " + chunk;
            }
        }
        // The whole text fit, so it is returned without an ellipsis.
        if (!hit && line.Length > 0) {
            ret += line;
        }
        return ret;
    }
    
    private void demoButtonWasSelected() 
    {
       Application.OpenURL("http://Ez.com/asp8");
    }
    
    ////---------------------
    ////---------------------
    #region Blog Page
    ////---------------------

    // called when feeds have been downloaded from our server
    private void feedsDidFinish(List<Dictionary<string, string>> feeds) 
    {
        // Each entry must hold "title" and "link" keys. The loading sprite is hidden by shrinking
        // it to zero size, and each title becomes a button cut at 46 characters plus an ellipsis.
        blogPosts = feeds;
        blogLoading_ = false;
        
        // add values to the scroller
        UIScrollList scroller = blogPanel.transform.FindChild("TextScroller").GetComponent<UIScrollList>();
        PackedSprite loadingSprite = blogPanel.transform.FindChild("loadingSprite").GetComponent<PackedSprite>();
        loadingSprite.SetSize(0, 0);
        
        for (int i = 0; i < blogPosts.Count; i++) {
            string formattedTitle = formatTextForButtons(blogPosts[i]["title"], 46);
            formattedTitle = formattedTitle.Trim();
            UIListButton listButton = (UIListButton)scroller.CreateItem(buttonItemPrefab, formattedTitle);
            listButton.AddValueChangedDelegate(didClickButton);
            // The link rides on the button's Data and is opened by didClickButton.
            listButton.Data = blogPosts[i]["link"];
        }
        // Lays out the items added above in the list.
        scroller.RepositionItems();
    }
    
    // called if we hit an error downloading our rss stuff
    private void feedsHadAnError(string error) 
    {
        // The error entry makes blogPosts non-empty, so later blog taps do not request again; the
        // list shows the language pack's blogError text, not the raw error string.
        LanguagePack language = GameObject.Find ("Application").GetComponent<ApplicationController>().activeLanguage;
        Dictionary<string, string> errorPost = new Dictionary<string, string>();
        errorPost["error"] = error;
        blogPosts.Add (errorPost);
        blogLoading_ = false;
        
        UIScrollList scroller = blogPanel.transform.FindChild("TextScroller").GetComponent<UIScrollList>();
        
        scroller.CreateItem(stringItemPrefab, language.blogError);
        scroller.RepositionItems();   
    }
    
    #endregion
    
    ////---------------------
    ////---------------------
    #region Header Page
    ////---------------------
    
    private void initVideoPage() 
    {
        
    }
    
    /// <summary>
    /// Shows the language pack's info_pranayama text, wrapped at 49 characters like the breathing
    /// and music pages.
    /// </summary>
    private void initPosesPage() 
    {
        UIScrollList scroller = posesPanel.transform.FindChild("TextScroller").GetComponent<UIScrollList>();
        string info = GameObject.Find ("Application").GetComponent<ApplicationController>().activeLanguage.info_pranayama;
        populateScrollListWithString(scroller, info, 49);
    }

    private void initBreathingPage() 
    {
        UIScrollList scroller = breathingPanel.transform.FindChild("TextScroller").GetComponent<UIScrollList>();
        string info = GameObject.Find ("Application").GetComponent<ApplicationController>().activeLanguage.info_breathing;
        populateScrollListWithString(scroller, info, 49);
    }

    private void initMusicPage() 
    {
        UIScrollList scroller = musicPanel.transform.FindChild("TextScroller").GetComponent<UIScrollList>();
        string info = GameObject.Find ("Application").GetComponent<ApplicationController>().activeLanguage.info_music;
        populateScrollListWithString(scroller, info, 49);
    }
    
    private void initBlogPage() 
    {
        UIScrollList scroller = blogPanel.transform.FindChild("TextScroller").GetComponent<UIScrollList>();
    }
    
    #endregion
}
