using UnityEngine;

// Summary: The props bought in the stage (booster purchase window): how many of each prop (1 to 5)
// the player has, kept in PlayerPrefs and shown on the panel's labels.
public class GamePropsPanel : MonoBehaviour
{
	private const string PROP_NUM_RECORD_PREFIX = "PropNumRecord";
	
	public UILabel _prop1NumLabel;
	public UILabel _prop2NumLabel;
	public UILabel _prop3NumLabel;
	public UILabel _prop4NumLabel;
	public UILabel _prop5NumLabel;
	
	private static GamePropsPanel _instance;
	
	public static GamePropsPanel GetInstance()
	{
		return _instance;
	}
	
	// Use this for initialization
	void Start()
	{
		_instance = this;
		UpdatePropLabels();
	}
	
	private void UpdatePropLabels()
	{
		UILabel[] labels = new UILabel[]{ _prop1NumLabel, _prop2NumLabel, _prop3NumLabel, _prop4NumLabel, _prop5NumLabel };
		for(int i = 1; i <= 5; i++)
		{
			labels[i - 1].text = PlayerPrefs.GetInt(PROP_NUM_RECORD_PREFIX + i, 0).ToString();
		}
	}
	
	public void AddProp(int propType, int amount)
	{
		PlayerPrefs.SetInt(PROP_NUM_RECORD_PREFIX + propType, PlayerPrefs.GetInt(PROP_NUM_RECORD_PREFIX + propType, 0) + amount);
		PlayerPrefs.Save();
		UpdatePropLabels();
	}
}
