using UnityEngine;
using System.Collections;

public class MyInAppAdButtonManager : MonoBehaviour
{
	// * Example
	//
	// Server outputs "<name1>|<description1>|<icon1>|<url1>|<name2>|<description2>|<icon2>|<url2>|..."
	
	// This order number corresponds to the order in the server
	private string _order;
	public string appOrder
	{
		get {
			return _order;
		}
		set {
			_order = value;
			this.gameObject.GetComponentsInChildren<UILabel>()[0].text = _order;
		}
	}
	
	// These variables contains the name and URL of the game in the server's database
	private string _icon;
	public string appIcon
	{
		get {
			return _icon;
		}
		set {
			_icon = value;
			StartCoroutine(ChangeIcon());
		}
	}
	
	private string _name;
	public string appName
	{
		get {
			return _name;
		}
		set {
			_name = value;
			this.gameObject.GetComponentsInChildren<UILabel>()[1].text = _name;
		}
	}
	
	private string _description;
	public string appDescription
	{
		get {
			return _description;
		}
		set {
			_description = value;
			
			this.gameObject.GetComponentsInChildren<UILabel>()[2].text = _description;
		}
	}
	
	private string _url;
	public string appURL
	{
		get {
			return _url;
		}
		set {
			_url = value;
		}
	}

	IEnumerator ChangeIcon()
	{
		string iconURL = "http://dratavan.com/icons/" + _icon;
		WWW www = new WWW(iconURL);
		yield return www;

		UITexture texture_icon = this.gameObject.GetComponentInChildren<UITexture>();
		texture_icon.mainTexture = www.texture;
	}
}
