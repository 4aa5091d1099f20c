using UnityEngine;

// Summary: The player's music, sound effect and magic effect switches, kept in the
// DataManager.SETTING_DATA record (one byte each, 1 on and 0 off).
public class SettingManager
{
	private const int RECORD_LEN = 3;
	
	private static SettingManager _instance;
	
	private bool _bgmEnable;
	private bool _seEnable;
	private bool _magicEffectEnable;
	
	private SettingManager()
	{
		byte[] data = DataManager.loadRecord(DataManager.SETTING_DATA);
		// A missing or foreign record turns everything on and writes that back.
		if(data.Length != RECORD_LEN)
		{
			_bgmEnable = true;
			_seEnable = true;
			_magicEffectEnable = true;
			Flush();
		}
		else
		{
			_bgmEnable = data[0] == 1;
			_seEnable = data[1] == 1;
			_magicEffectEnable = data[2] == 1;
		}
	}
	
	public static SettingManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new SettingManager();
		}
		return _instance;
	}
	
	private void Flush()
	{
		byte[] data = new byte[RECORD_LEN];
		data[0] = (byte)(_bgmEnable ? 1 : 0);
		data[1] = (byte)(_seEnable ? 1 : 0);
		data[2] = (byte)(_magicEffectEnable ? 1 : 0);
		DataManager.saveRecord(DataManager.SETTING_DATA, data);
	}
	
	public bool IsBGMEnable()
	{
		return _bgmEnable;
	}
	
	public void SetBGMEnable(bool enable)
	{
		_bgmEnable = enable;
		Flush();
	}
	
	public bool IsSEEnable()
	{
		return _seEnable;
	}
	
	public void SetSEEnable(bool enable)
	{
		_seEnable = enable;
		Flush();
	}
	
	public bool IsMagicEffectEnable()
	{
		return _magicEffectEnable;
	}
	
	public void SetMagicEffectEnable(bool enable)
	{
		_magicEffectEnable = enable;
		Flush();
	}
}
