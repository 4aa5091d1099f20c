using System.Collections;
using UnityEngine;

// Summary: Shows short texts over the board ("No Possible Move!", scores, debug messages).
// DisplayTextAt puts a new label with the text at (x, y) under the parent; the label rises
// RISE_PER_FRAME a frame, stays fully visible for holdTime seconds, fades out until showTime
// seconds have passed and is then destroyed.
public class FloatingTextManager : MonoBehaviour
{
	private const float RISE_PER_FRAME = 2f;
	private const float TEXT_SIZE = 40f;
	private const float TEXT_Z = -10f;
	
	static FloatingTextManager _instance;
	
	private ArrayList _texts = new ArrayList();
	
	private class FloatingText
	{
		public UILabel label;
		public float showTime;
		public float holdTime;
		public float age;
	}

	// Use this for initialization
	void Start()
	{
		_instance = this;
	}
	
	public static FloatingTextManager GetInstance()
	{
		return _instance;
	}
	
	public void DisplayTextAt(Transform parent, float x, float y, string text, float showTime = 1.5f, float holdTime = 0f)
	{
		GameObject obj = new GameObject("FloatingText");
		obj.transform.parent = parent;
		obj.transform.localPosition = new Vector3(x, y, TEXT_Z);
		obj.transform.localScale = new Vector3(TEXT_SIZE, TEXT_SIZE, 1);
		
		FloatingText ft = new FloatingText();
		ft.label = obj.AddComponent(typeof(UILabel)) as UILabel;
		ft.label.text = text;
		ft.showTime = showTime;
		ft.holdTime = holdTime;
		ft.age = 0;
		_texts.Add(ft);
	}

	// Update is called once per frame
	void Update()
	{
		foreach(FloatingText ft in _texts.ToArray())
		{
			// A label whose parent went away is gone with it.
			if(ft.label == null)
			{
				_texts.Remove(ft);
				continue;
			}
			ft.age += Time.deltaTime;
			Transform t = ft.label.transform;
			t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y + RISE_PER_FRAME, t.localPosition.z);
			if(ft.age > ft.holdTime)
			{
				ft.label.alpha = 1f - (ft.age - ft.holdTime) / (ft.showTime - ft.holdTime);
			}
			if(ft.age >= ft.showTime)
			{
				_texts.Remove(ft);
				Destroy(ft.label.gameObject);
			}
		}
	}
}
