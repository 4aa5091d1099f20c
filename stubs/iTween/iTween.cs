// Stands in for iTween (the tweening library): MoveTo, ScaleTo and ColorTo over "time" seconds of the frame
// clock, eased by "easetype", then "onComplete" sent to "onCompleteTarget" (the tweened object by default).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutExpo, easeOutBack }

	string type;
	Hashtable args;
	float time;
	float elapsed;
	bool isLocal;
	bool done;
	EaseType easeType;
	Vector3 fromVector;
	Vector3 toVector;
	List<UIWidget> widgets;
	List<Color> fromColors;
	Color toColor;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }

	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, "color"); }

	static void Launch(GameObject target, Hashtable args, string type)
	{
		// iTween reads its keys in lower case ("onComplete" is "oncomplete").
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry e in args) clean[((string)e.Key).ToLower()] = e.Value;

		iTween tween = target.AddComponent(typeof(iTween)) as iTween;
		tween.type = type;
		tween.args = clean;
		tween.time = clean.Contains("time") ? Convert.ToSingle(clean["time"]) : 1f;
		tween.isLocal = clean.Contains("islocal") && (bool)clean["islocal"];
		tween.easeType = clean.Contains("easetype") ? (EaseType)clean["easetype"] : EaseType.easeOutExpo;
	}

	// The start values are taken when the tween starts running, as iTween does.
	void Start()
	{
		if (type == "move")
		{
			fromVector = isLocal ? transform.localPosition : transform.position;
			toVector = (Vector3)args["position"];
		}
		else if (type == "scale")
		{
			fromVector = transform.localScale;
			toVector = (Vector3)args["scale"];
		}
		else
		{
			widgets = new List<UIWidget>();
			fromColors = new List<Color>();
			CollectWidgets(transform);
			toColor = (Color)args["color"];
		}
	}

	void CollectWidgets(Transform t)
	{
		UIWidget w = t.GetComponent(typeof(UIWidget)) as UIWidget;
		if (w != null)
		{
			widgets.Add(w);
			fromColors.Add(w.color);
		}
		for (int i = 0; i < t.childCount; i++) CollectWidgets(t.GetChild(i));
	}

	void Update()
	{
		if (done) return;
		elapsed += Time.deltaTime;
		// The small margin keeps float sums of deltaTime from adding a frame.
		if (elapsed < time - 0.0001f)
		{
			Apply(Ease(elapsed / time));
			return;
		}
		done = true;
		Apply(1f); // done: the end values exactly
		Destroy(this);
		if (args.Contains("oncomplete"))
		{
			GameObject receiver = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			receiver.SendMessage((string)args["oncomplete"], null, SendMessageOptions.DontRequireReceiver);
		}
	}

	float Ease(float p)
	{
		switch (easeType)
		{
			case EaseType.linear:
				return p;
			case EaseType.easeOutBack:
				p -= 1f;
				return p * p * (2.70158f * p + 1.70158f) + 1f;
			default:
				return 1f - (float)Math.Pow(2, -10 * p);
		}
	}

	void Apply(float f)
	{
		if (type == "color")
		{
			for (int i = 0; i < widgets.Count; i++)
			{
				Color a = fromColors[i];
				widgets[i].color = done ? toColor : new Color(a.r + (toColor.r - a.r) * f, a.g + (toColor.g - a.g) * f,
					a.b + (toColor.b - a.b) * f, a.a + (toColor.a - a.a) * f);
			}
			return;
		}
		Vector3 v = done ? toVector : fromVector + (toVector - fromVector) * f;
		if (type == "scale") transform.localScale = v;
		else if (isLocal) transform.localPosition = v;
		else transform.position = v;
	}
}
