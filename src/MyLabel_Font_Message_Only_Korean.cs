/*
 * Always gives the attached UILabel the Korean message font and material, whatever the language.
 * On each enable or OnLocalize it places the label at the Awake Y plus fontSize times the Korean
 * offset constant.
 */
using UnityEngine;

public class MyLabel_Font_Message_Only_Korean : MonoBehaviour {
	
	public bool Bold;
	
	float initialY;
	
	void Awake() {
		initialY = gameObject.transform.localPosition.y;
	}
	
	void OnEnable() {
		UILabel label = gameObject.GetComponent<UILabel>();
		
		Font font = Resources.Load(MyGameConstants.FONT_MESSAGE_KOREAN, typeof(Font)) as Font;
		Material material = Resources.Load(MyGameConstants.FONT_MESSAGE_KOREAN+"/Font Material", typeof(Material)) as Material;
		label.trueTypeFont = font;
		label.material = material;
		if(Bold) { label.fontStyle = FontStyle.Bold; }
		else { label.fontStyle = FontStyle.Normal; }
		// The offset uses the stored initialY, so repeated calls do not drift; z becomes 0.
		label.transform.localPosition = new Vector3(label.transform.localPosition.x, initialY + label.fontSize * MyGameConstants.FONT_MESSAGE_KOREAN_Y_CHANGE);
	}
	
	void OnLocalize() {
		OnEnable();
	}
}
