using UnityEngine;

/// <summary>
/// Binds three checkboxes to SettingManager. Start finds them by child name and loads their checked
/// state from the stored settings, and each OnActivate handler writes its checkbox's state back.
/// The _started flag keeps the handlers from writing while Start is still setting the boxes, since
/// setting isChecked can trigger these handlers.
/// </summary>
public class OptionsPanel : MonoBehaviour 
{ 
    private UICheckbox _magicEffectCheckBox;
    private UICheckbox _BGMCheckBox;
    private UICheckbox _SECheckBox;

    private bool _started;

    private bool _magicActive;
    private bool _bgmActive;
    private bool _seActive;

	// Use this for initialization
	void Start () 
    {
        _started = false;

        _magicActive = false;
        _bgmActive = false;
        _seActive = false;

        GameObject cc = transform.FindChild("MagicEffectCheckbox").gameObject;
        _magicEffectCheckBox = (UICheckbox)cc.GetComponent(typeof(UICheckbox));

        cc = transform.FindChild("BGMCheckbox").gameObject;
        _BGMCheckBox = (UICheckbox)cc.GetComponent(typeof(UICheckbox));

        cc = transform.FindChild("SECheckbox").gameObject;
        _SECheckBox = (UICheckbox)cc.GetComponent(typeof(UICheckbox));

        _magicEffectCheckBox.isChecked = SettingManager.GetInstance().IsMagicEffectEnable();
        _BGMCheckBox.isChecked = SettingManager.GetInstance().IsBGMEnable();
        _SECheckBox.isChecked = SettingManager.GetInstance().IsSEEnable();

        _started = true;

        Debug.Log("OptionPanel start end");
	}

    public void OnActivateBGM()
    {
        // Ignored until Start finishes, so loading a value neither saves it again nor reads a
        // checkbox field that isn't assigned yet.
        if (!_started)
        {
            return;
        }

        Debug.Log("OnActivateBGM");

        // Reads the checkbox rather than a parameter, so the box must already hold its new state
        // when this runs.
        SettingManager.GetInstance().SetBGMEnable(_BGMCheckBox.isChecked);
    }

    public void OnActivateSE()
    {
        if (!_started)
        {
            return;
        }

        Debug.Log("OnActivateSE");

        SettingManager.GetInstance().SetSEEnable(_SECheckBox.isChecked);
    }

    public void OnActivateMagic()
    {
        if (!_started)
        {
            return;
        }

        Debug.Log("OnActivateMagic");

        SettingManager.GetInstance().SetMagicEffectEnable(_magicEffectCheckBox.isChecked);
    }
}
