using UnityEngine;
using System.Collections;

/// <summary>
/// Responds to menubar events
/// </summary>
public class MenuBarResponder : MonoBehaviour {
	
	public Camera menuCamera;
	
	// current visibility state
	private bool menuVisible_;
	


	void Start()
	{
		this.menuVisible_ = false;
	}

	private IEnumerator notifyMenuEvent(bool open)
	{
		// wait till the menu animations finish before notifying the app controller
		yield return new WaitForSeconds(0.5f);
		
		if(open)
		{
			((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).notificationTarget.BroadcastMessage("menuDidAppear",SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).notificationTarget.BroadcastMessage("menuDidDisappear",SendMessageOptions.DontRequireReceiver);
		}
		
	}

	private void didSelectMenuTitle()
	{
		// The state flips at once, so a second tap during a transition already toggles back.
		if(!this.menuVisible_)
		{			
			// opening the menu
			((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).notificationTarget.BroadcastMessage("menuWillAppear",SendMessageOptions.DontRequireReceiver);
			
			// wait till the menu animations finish before notifying the app controller
			StartCoroutine(this.notifyMenuEvent(true));
			
			// current visibility state
			this.menuVisible_ = true;
			// transition the panel
			UIPanel p = (UIPanel)this.transform.FindChild("menuPanel").GetComponent("UIPanel");
			// menuWillAppear is broadcast before the panel moves, letting listeners hide the model
			// first.
			p.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);			
		}
		else if(this.menuVisible_)
		{
			// closing the menu
			this.menuVisible_ = false;
			((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).notificationTarget.BroadcastMessage("menuWillDisappear",SendMessageOptions.DontRequireReceiver);
			
			// transition the panel
			UIPanel p = (UIPanel)this.transform.FindChild("menuPanel").GetComponent("UIPanel");
			// The close transition starts before the delayed menuDidDisappear notice.
			p.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
						
			// wait till the menu animations finish before notifying the app controller
			StartCoroutine(this.notifyMenuEvent(false));


		}
	}
}
