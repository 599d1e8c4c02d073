/*
 * Level-selection button whose property setters push each new value into its child UI straight
 * away: text into the first child UILabel, a texture loaded by name into the first child
 * UITexture, and solved state into the check sprite's visibility.
 */
using UnityEngine;

public class MyLevelButtonManager : MonoBehaviour {

	private string _LevelText;
	private string _Image;
	private bool _IsSolvedLevel;
	
	public UISprite checkImage;
	
	public string LevelText {
		get { return _LevelText; }
		set {
			_LevelText = value;
			ChangeLevelText();
		}
	}
	
	public string Image {
		get { return _Image; }
		set { 
			_Image = value;
			ChangeImage();
		}
	}
	
	public bool IsSolvedLevel {
		get { return _IsSolvedLevel; }
		set { 
			_IsSolvedLevel = value;
			ChangeIsSolvedLevel();
		}
	}

	private void ChangeLevelText() {
		// GetComponentInChildren also searches this object, so the first UILabel found gets the
		// text.
		gameObject.GetComponentInChildren<UILabel>().text = _LevelText;
	}
	
	private void ChangeIsSolvedLevel() {
		checkImage.enabled = _IsSolvedLevel;
	}
	
	private void ChangeImage() {
		// For example, the name "level3" loads "Textures/level3". A missing resource makes Load
		// return null, which leaves the texture empty.
		string path = "Textures/"+ _Image;
		Texture2D image = (Texture2D) Resources.Load(path);
		UITexture imageTexture = gameObject.GetComponentInChildren<UITexture>();
		imageTexture.mainTexture = image;
	}
	
}
