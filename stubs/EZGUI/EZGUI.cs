// Stand-in for EZ GUI: SpriteText keeps its text (each change is printed with the game time) and colour, and
// EZAnimation tweens a transform's local position, scale or Euler angles with an easing. A new tween of a
// kind on an object replaces the one running.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	string text = string.Empty;
	public Color Color = new Color(1f, 1f, 1f);

	public string Text
	{
		get { return text; }
		set
		{
			if (value != text)
			{
				Debug.Print("text \"" + value + "\"");
			}
			text = value;
		}
	}
}

public class EZAnimation : MonoBehaviour
{
	public enum EASING_TYPE
	{
		Linear,
		BackIn,
		BackOut,
		BounceOut
	}

	public enum KIND
	{
		Translation,
		Scale,
		Rotation
	}

	KIND kind;
	EASING_TYPE easing;
	Vector3 from;
	Vector3 to;
	float duration;
	float elapsed;
	bool running;

	public static EZAnimation Run(GameObject target, KIND kind, Vector3 to, float duration, float delay, EASING_TYPE easing)
	{
		EZAnimation tween = null;
		foreach (var component in target.components)
		{
			if (component is EZAnimation same && same.kind == kind && !same.destroying)
			{
				tween = same;
			}
		}
		tween = tween ?? target.AddComponent<EZAnimation>();
		tween.kind = kind;
		tween.to = to;
		tween.duration = duration;
		tween.easing = easing;
		tween.elapsed = -delay;
		tween.running = false;
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < 0f)
		{
			return;
		}
		if (!running)
		{
			running = true;
			from = Value;
		}
		float t = duration > 0f ? System.Math.Min(elapsed / duration, 1f) : 1f;
		Value = from + (to - from) * Ease(t);
		if (t >= 1f)
		{
			Destroy(this);
		}
	}

	Vector3 Value
	{
		get { return kind == KIND.Translation ? transform.localPosition : kind == KIND.Scale ? transform.localScale : transform.localEulerAngles; }
		set
		{
			if (kind == KIND.Translation)
			{
				transform.localPosition = value;
			}
			else if (kind == KIND.Scale)
			{
				transform.localScale = value;
			}
			else
			{
				transform.localEulerAngles = value;
			}
		}
	}

	// Progress from 0 to 1 for time t from 0 to 1; the Back curves overshoot by the usual 1.70158.
	float Ease(float t)
	{
		const float back = 1.70158f;
		switch (easing)
		{
			case EASING_TYPE.BackIn:
				return t * t * ((back + 1f) * t - back);
			case EASING_TYPE.BackOut:
				t -= 1f;
				return t * t * ((back + 1f) * t + back) + 1f;
			case EASING_TYPE.BounceOut:
				if (t < 1f / 2.75f)
				{
					return 7.5625f * t * t;
				}
				if (t < 2f / 2.75f)
				{
					t -= 1.5f / 2.75f;
					return 7.5625f * t * t + 0.75f;
				}
				if (t < 2.5f / 2.75f)
				{
					t -= 2.25f / 2.75f;
					return 7.5625f * t * t + 0.9375f;
				}
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			default:
				return t;
		}
	}
}
