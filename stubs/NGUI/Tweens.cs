// Stand-in for NGUI's tweens: UITweener with TweenAlpha, TweenScale and TweenTransform. Begin
// reuses the tween already on the object, clears eventReceiver and callWhenFinished and restarts;
// a duration of 0 applies the end value at once. A finished tween calls callWhenFinished on the
// receiver with itself, as SendMessage does. Easing is linear whatever the method.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once
	}

	public enum Method
	{
		Linear,
		BounceIn,
		BounceOut
	}

	public Style style = Style.Once;
	public Method method = Method.Linear;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float startTime;
	float factor;

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
		{
			tween = go.AddComponent<T>();
		}
		tween.duration = duration;
		tween.delay = 0f;
		tween.eventReceiver = null;
		tween.callWhenFinished = null;
		tween.startTime = Time.time;
		tween.factor = 0f;
		return tween;
	}

	protected void Finish()
	{
		if (duration <= 0f)
		{
			factor = 1f;
			Sample(1f);
			enabled = false;
		}
		else
		{
			Sample(0f);
			enabled = true;
		}
	}

	public void Play(bool forward)
	{
		enabled = true;
	}

	void Update()
	{
		if (Time.time < startTime + delay)
		{
			return;
		}
		factor = duration > 0f ? Mathf.Clamp01(factor + Time.deltaTime / duration) : 1f;
		Sample(factor);
		if (factor >= 1f)
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, this);
			}
		}
	}

	protected abstract void Sample(float f);
}

/// <summary>
/// Its value is the object's alpha.
/// </summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	public float value = 1f;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.from = tween.value;
		tween.to = alpha;
		tween.Finish();
		return tween;
	}

	protected override void Sample(float f)
	{
		value = Mathf.Lerp(from, to, f);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.Finish();
		return tween;
	}

	protected override void Sample(float f)
	{
		transform.localScale = Vector3.Lerp(from, to, f);
	}
}

/// <summary>
/// Moves, turns and scales the object from where it is, or from the `from` transform, to the `to`
/// transform.
/// </summary>
public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;
	Vector3 startPosition;
	Quaternion startRotation;
	Vector3 startScale;

	public static TweenTransform Begin(GameObject go, float duration, Transform to)
	{
		return Begin(go, duration, null, to);
	}

	public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
	{
		TweenTransform tween = Begin<TweenTransform>(go, duration);
		tween.from = from;
		tween.to = to;
		tween.startPosition = go.transform.position;
		tween.startRotation = go.transform.rotation;
		tween.startScale = go.transform.localScale;
		tween.Finish();
		return tween;
	}

	protected override void Sample(float f)
	{
		if (to != null)
		{
			transform.position = Vector3.Lerp(from != null ? from.position : startPosition, to.position, f);
			transform.rotation = Quaternion.Lerp(from != null ? from.rotation : startRotation, to.rotation, f);
			transform.localScale = Vector3.Lerp(from != null ? from.localScale : startScale, to.localScale, f);
		}
	}
}
