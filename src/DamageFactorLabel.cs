using UnityEngine;


/// <summary>
/// Shows the damage percent of attackType against defenseType. The text is rewritten every frame,
/// so it follows any change to the factors.
/// </summary>
public class DamageFactorLabel : MonoBehaviour {
	
	public CDUnit.AttackType attackType;
	public CDUnit.DefenseType defenseType;
	private UILabel _label;
	
	// Use this for initialization
	void Start () {
		_label = this.GetComponent(typeof(UILabel)) as UILabel;
	}
	
	// Update is called once per frame
	void Update () {
		// Note that CDUnit.GetDamageFactor takes defence first, then attack.
		_label.text = CDUnit.GetDamageFactor(defenseType, attackType) + "%";
	}
}
