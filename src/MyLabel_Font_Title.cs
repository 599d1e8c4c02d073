/*
 * Applies the title font set to the attached UILabel, choosing Korean or Latin font and material
 * from Localization.language on each enable and OnLocalize. The Korean case shifts Y by fontSize
 * times the title offset constant from the position captured in Awake, and the Latin case restores
 * that position.
 */
using UnityEngine;

public class MyLabel_Font_Title : MonoBehaviour {

	public bool Bold;
	
	float initialY;

	void Awake() {
		initialY = gameObject.transform.localPosition.y;		
	}
	
	void OnEnable() {		
		UILabel label = gameObject.GetComponent<UILabel>();
		
		if(Localization.language.Equals("Korean")) {
			Font font = Resources.Load(MyGameConstants.FONT_TITLE_KOREAN, typeof(Font)) as Font;
			Material material = Resources.Load(MyGameConstants.FONT_TITLE_KOREAN+"/Font Material", typeof(Material)) as Material;
			label.trueTypeFont = font;
			label.material = material;
			if(Bold) { label.fontStyle = FontStyle.Bold; }
			else { label.fontStyle = FontStyle.Normal; }
			// The offset grows with fontSize, so larger labels move further; because it is based
			// on initialY, calling this again does not add more.
			label.transform.localPosition = new Vector3(label.transform.localPosition.x, initialY + label.fontSize * MyGameConstants.FONT_TITLE_KOREAN_Y_CHANGE);
		} else {
			Font font = Resources.Load(MyGameConstants.FONT_TITLE_LATIN, typeof(Font)) as Font;
			Material material = Resources.Load(MyGameConstants.FONT_TITLE_LATIN+"/Font Material", typeof(Material)) as Material;
			label.trueTypeFont = font;
			label.material = material;
			if(Bold) { label.fontStyle = FontStyle.Bold; }
			else { label.fontStyle = FontStyle.Normal; }
			// This puts the label back at its original Y if a Korean shift was applied earlier.
			label.transform.localPosition = new Vector3(label.transform.localPosition.x, initialY);
		}
	}
	
	void OnLocalize() {
		// Runs the font selection again after a language change.
		OnEnable();
	}
}
