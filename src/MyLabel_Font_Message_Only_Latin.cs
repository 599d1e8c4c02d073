/*
 * Always gives the attached UILabel the Latin message font and material, and sets bold or normal
 * style, on enable and on OnLocalize. It does not change the label's position.
 */
using UnityEngine;

public class MyLabel_Font_Message_Only_Latin : MonoBehaviour {

	public bool Bold;
	
	void OnEnable() {
		UILabel label = gameObject.GetComponent<UILabel>();
		
		Font font = Resources.Load(MyGameConstants.FONT_MESSAGE_LATIN, typeof(Font)) as Font;
		Material material = Resources.Load(MyGameConstants.FONT_MESSAGE_LATIN+"/Font Material", typeof(Material)) as Material;
		label.trueTypeFont = font;
		label.material = material;			
		if(Bold) { label.fontStyle = FontStyle.Bold; }
		else { label.fontStyle = FontStyle.Normal; }
	}
	
	void OnLocalize() {
		OnEnable();
	}
}
