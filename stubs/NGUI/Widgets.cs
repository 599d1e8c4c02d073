// Stand-in for NGUI's widgets and helpers: UILabel, UIButton, UISprite, UITexture, UIGrid,
// UITable, UIScrollBar, UISlider, UIEventListener and NGUITools. Only the members the game's
// scripts use. Nothing is drawn: a widget keeps its values, and layout (Reposition) is left to
// the renderer that is not here.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
	public Font trueTypeFont;
	public Material material;
	public FontStyle fontStyle;
	public int fontSize = 20;
}

public class UISprite : MonoBehaviour
{
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

/// <summary>
/// A disabled button takes no taps.
/// </summary>
public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

public class UIGrid : MonoBehaviour
{
	public int maxPerLine;

	public void Reposition()
	{
	}
}

public class UITable : MonoBehaviour
{
	public void Reposition()
	{
	}
}

public class UIScrollBar : MonoBehaviour
{
	public float value;
}

public class UISlider : MonoBehaviour
{
	public float value;
}

/// <summary>
/// Holds the tap handler of its object; the player calls onClick when the object is tapped.
/// </summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
		{
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}
}

public static class NGUITools
{
	/// <summary>
	/// Instantiates the prefab under the parent, at the parent's origin.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab, parent.transform);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	/// <summary>
	/// Detaches the object from its parent at once, then destroys it.
	/// </summary>
	public static void Destroy(Object obj)
	{
		GameObject go = obj as GameObject;
		if (go != null)
		{
			go.transform.parent = null;
		}
		Object.Destroy(obj);
	}
}

/// <summary>
/// Shows the text of its key on the label of its object, in the current language.
/// </summary>
public class UILocalize : MonoBehaviour
{
	public string key;

	void OnEnable()
	{
		OnLocalize();
	}

	void OnLocalize()
	{
		GetComponent<UILabel>().text = Localization.Get(key);
	}
}
