/*
 * Works like the message-font variant but uses the "other" font constants. It loads a Korean or
 * Latin font and material for the attached UILabel from the current language, and on Korean shifts
 * Y by fontSize times its own offset constant from the Y stored in Awake.
 */
using UnityEngine;

public class MyLabel_Font_Other : MonoBehaviour {

	public bool Bold;
	
	float initialY;

	void Awake() {
		// This is the label's own transform, because OnEnable looks up the UILabel on this same
		// object.
		initialY = gameObject.transform.localPosition.y;
	}
	
	void OnEnable() {
		UILabel label = gameObject.GetComponent<UILabel>();
		
		if(Localization.language.Equals("Korean")) {
			Font font = Resources.Load(MyGameConstants.FONT_OTHER_KOREAN, typeof(Font)) as Font;
			Material material = Resources.Load(MyGameConstants.FONT_OTHER_KOREAN+"/Font Material", typeof(Material)) as Material;
			label.trueTypeFont = font;
			label.material = material;
			if(Bold) { label.fontStyle = FontStyle.Bold; }
			else { label.fontStyle = FontStyle.Normal; }
			// For example, fontSize 24 gives y = initialY + 24 × FONT_OTHER_KOREAN_Y_CHANGE, the
			// same on every call; z is set to 0.
			label.transform.localPosition = new Vector3(label.transform.localPosition.x, initialY + label.fontSize * MyGameConstants.FONT_OTHER_KOREAN_Y_CHANGE);
		} else {
			Font font = Resources.Load(MyGameConstants.FONT_OTHER_LATIN, typeof(Font)) as Font;
			Material material = Resources.Load(MyGameConstants.FONT_OTHER_LATIN+"/Font Material", typeof(Material)) as Material;
			label.trueTypeFont = font;
			label.material = material;
			if(Bold) { label.fontStyle = FontStyle.Bold; }
			else { label.fontStyle = FontStyle.Normal; }
			// Languages other than Korean restore the Y from Awake, which undoes any earlier
			// Korean shift.
			label.transform.localPosition = new Vector3(label.transform.localPosition.x, initialY);
		}
	}
	
	void OnLocalize() {
		OnEnable();
	}
}
