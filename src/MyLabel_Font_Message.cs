/*
 * Picks the true-type font and material for the UILabel on this object from the current
 * localization language, with Korean as one case and every other language as the other. The choice
 * is made again on each enable and on each OnLocalize. Korean moves the label vertically by
 * fontSize times a constant from the Y captured in Awake, and other languages put it back at that
 * Y.
 */
using UnityEngine;

public class MyLabel_Font_Message : MonoBehaviour {
	
	public bool Bold;
	
	float initialY;
	
	void Awake() {
		// Captured once so that repeated OnEnable or OnLocalize calls offset from the original Y
		// instead of adding up. For example, with initialY 10 and fontSize 20 the result is always
		// 10 + 20 × constant.
		initialY = gameObject.GetComponent<UILabel>().transform.localPosition.y;
	}
	
	void OnEnable() {
		UILabel label = gameObject.GetComponent<UILabel>();
		
		if(Localization.language.Equals("Korean")) {
			Font font = Resources.Load(MyGameConstants.FONT_MESSAGE_KOREAN, typeof(Font)) as Font;
			// The material is loaded from a "Font Material" path under the font's resource path.
			Material material = Resources.Load(MyGameConstants.FONT_MESSAGE_KOREAN+"/Font Material", typeof(Material)) as Material;
			label.trueTypeFont = font;
			label.material = material;
			if(Bold) { label.fontStyle = FontStyle.Bold; }
			else { label.fontStyle = FontStyle.Normal; }
			// The two-argument Vector3 sets z to 0.
			label.transform.localPosition = new Vector3(label.transform.localPosition.x, initialY + label.fontSize * MyGameConstants.FONT_MESSAGE_KOREAN_Y_CHANGE);
		} else {
			Font font = Resources.Load(MyGameConstants.FONT_MESSAGE_LATIN, typeof(Font)) as Font;
			Material material = Resources.Load(MyGameConstants.FONT_MESSAGE_LATIN+"/Font Material", typeof(Material)) as Material;
			label.trueTypeFont = font;
			label.material = material;			
			if(Bold) { label.fontStyle = FontStyle.Bold; }
			else { label.fontStyle = FontStyle.Normal; }
			label.transform.localPosition = new Vector3(label.transform.localPosition.x, initialY);
		}
	}
	
	void OnLocalize() {
		// A language change runs the same selection again.
		OnEnable();
	}
}
