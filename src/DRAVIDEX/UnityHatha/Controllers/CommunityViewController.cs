/*
 * On start, sets the label text to the fixed string "community".
 */
using UnityEngine;
using LitJson;

public class CommunityViewController : MonoBehaviour {
	public SpriteText communityLabel;
		
	public void Start () {
		communityLabel.Text = "community";
	}
}
