/*
 * An answer-option button whose state setter drives its look: it can be shown with the button
 * enabled, shown with the button disabled, or shrunk away. Move tweens it toward a named transform
 * under the play screen, and Popup snaps it to zero scale and then grows it to full size after a
 * delay.
 */
using UnityEngine;
using System.Collections;

public class MyOptionButton : MonoBehaviour {
	public string id;
	/// <summary>
	/// This is written through the state property so that ChangeState updates the visuals.
	/// </summary>
	private MyOptionStatesEnum _state;
	public string text = string.Empty;

	public string destinationWhenMove;
	
	//Accessors
	[HideInInspector]
	public MyOptionStatesEnum state {
		get { return _state; }
		set {
			_state = value;
			ChangeState();
		}
	}
	
	private void ChangeState() {
		switch(_state) {			
		// A revealed-letter hint keeps the option visible but no longer clickable.
		case MyOptionStatesEnum.HINT_SHOW_LETTER:
			gameObject.SetActive(true);
			gameObject.GetComponentInChildren<UIButton>().isEnabled = false;
			break;
		
		case MyOptionStatesEnum.HINT_REMOVE_LETTER:
			// A removed-letter hint shrinks the option to zero scale over 0.3 s rather than
			// deactivating it.
			StartCoroutine(Desactivate());
			break;
			
		case MyOptionStatesEnum.NONSELECTED:
			gameObject.SetActive(true);
			gameObject.GetComponentInChildren<UIButton>().isEnabled = true;
			break;
			
		// SELECTED and NONSELECTED look the same here; the difference is only in _state, which
		// isSELECTED and isNONSELECTED read.
		case MyOptionStatesEnum.SELECTED:
			gameObject.SetActive(true);
			gameObject.GetComponentInChildren<UIButton>().isEnabled = true;
			break;
		}
	}

	public void reset() {
		id = string.Empty;
		// This writes the backing field directly, so ChangeState does not run and the current
		// visuals are kept.
		_state = MyOptionStatesEnum.NONSELECTED;
		text = string.Empty;
		destinationWhenMove = string.Empty;
	}

	IEnumerator Desactivate() {
		TweenScale animation = TweenScale.Begin(gameObject, 0.3f, new Vector3(0,0, 0));
		animation.style = UITweener.Style.Once;
		animation.delay = 0.01f;
		animation.Play(true);
		yield return new WaitForSeconds(0.3f);
	}
	
	public bool isSELECTED() {
		if(state == MyOptionStatesEnum.SELECTED) { return true; }
		return false;
	}

	public bool isNONSELECTED() {
		if(state == MyOptionStatesEnum.NONSELECTED) { return true; }
		return false;
	}

	public void Move(float tweenSpeed) {

		string pathPlayScreen = "/UI Root/Camera/PlayScreen";
		GameObject playScreen = GameObject.Find(pathPlayScreen);
		// The search covers PlayScreen itself and all its descendants.
		Transform[] children = playScreen.GetComponentsInChildren<Transform>();
		foreach(Transform child in children) {
			// Only the first transform whose name matches is used; if none matches, the option
			// does not move.
			if(child.name == destinationWhenMove) {
				TweenTransform animation = TweenTransform.Begin(gameObject, tweenSpeed, gameObject.transform, child.transform);
				animation.delay = 0.01f;
				animation.Play(true);
				break;
			}
		}
	}

	public void Popup(float tweenSpeed, float tweenDelay) {
		// The zero-duration tween first snaps the scale to zero, so the popup always grows from
		// nothing, even if the option was already visible.
		TweenScale animation = TweenScale.Begin(gameObject, 0f, new Vector3(0,0, 0));
		animation = TweenScale.Begin(gameObject, tweenSpeed, new Vector3(1,1, 1));
		animation.delay = tweenDelay;
		animation.Play(true);
	}
}
