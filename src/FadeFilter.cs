/*
 * Draws a full-screen tinted texture that starts opaque black. Its alpha eases toward 1 while
 * visible and toward 0 otherwise, at one unit per second.
 */
using UnityEngine;

public class FadeFilter : MonoBehaviour {
	
	public Color fadeColor;
	public Texture fadeTexture;
	Rect fadeRect;

	bool visible;
	void Start () {
		fadeRect = new Rect(0, 0, Screen.width, Screen.height);

		fadeColor = new Color(0, 0, 0, 1);

		visible = true;
	}
	
	void Update () {
		if(visible) {
			if(fadeColor.a < 1) {
				fadeColor.a += Time.deltaTime;
				
				if(fadeColor.a > 1) 
					fadeColor.a = 1;
			}
		} else {
			if(fadeColor.a > 0) {
				fadeColor.a -= Time.deltaTime;
				
				if(fadeColor.a < 0) 
					fadeColor.a = 0;
			} 
		}
	}

	void OnGUI() {
		GUI.depth = -1;

		GUI.color =  fadeColor;

		GUI.DrawTexture(fadeRect, fadeTexture);
	}
	
	/// <summary>
	/// Hides the overlay and returns true until it is fully transparent. FadeOut returns true once
	/// it is fully opaque, so callers poll both each frame.
	/// </summary>
	public bool FadeIn() {
		visible = false;
		
		if(fadeColor.a == 0) {
			return false;
		}
		
		return true;
	}
	
	public bool FadeOut() {
		visible = true;
		
		if(fadeColor.a == 1) {
			return true;
		}

		return false;
	}

}
