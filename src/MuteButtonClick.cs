/*
 * Toggles either background music or sound effects, chosen by _forMusic. Start sets the sprite
 * from the saved setting. OnClick then treats the current sprite name as the state and flips three
 * things together: the saved setting, the sprite, and the volume, which is either 0 or 36. OnPress
 * shrinks the button while it is held.
 */
using UnityEngine;

public class MuteButtonClick : MonoBehaviour {

  /// <summary>
  /// Set in the inspector; true controls background music, false controls sound effects.
  /// </summary>
  public bool _forMusic;

  UISprite _sprite;

  // Use this for initialization
  void Start() {
    _sprite = (transform.GetComponent(typeof(UISprite))) as UISprite;
    if (_forMusic) {
      if (SettingManager.GetInstance().IsBGMEnable()) {
        _sprite.spriteName = "MuteBGMOn";
      } else {
        _sprite.spriteName = "MuteBGMOff";
      }
    } else {
      if (SettingManager.GetInstance().IsSEEnable()) {
        _sprite.spriteName = "MuteSEOn";
      } else {
        _sprite.spriteName = "MuteSEOff";
      }
    }
  }

  // Update is called once per frame
  void Update() {

  }

  void OnClick() {
    MusicManager.GetInstance().PlayButtonClickSound();
    if (_forMusic) {
      // The state is read from the sprite name rather than from SettingManager. Any name other
      // than the "On" name counts as off, so a click turns the sound on.
      if (_sprite.spriteName.Equals("MuteBGMOn")) {
        SettingManager.GetInstance().SetBGMEnable(false);
        _sprite.spriteName = "MuteBGMOff";
        // Muting sets the volume to 0, and unmuting restores a fixed 36, not the earlier level.
        MusicManager.SetBGMVolume(0);
      } else {
        SettingManager.GetInstance().SetBGMEnable(true);
        _sprite.spriteName = "MuteBGMOn";
        MusicManager.SetBGMVolume(36);
      }
    } else {
      if (_sprite.spriteName.Equals("MuteSEOn")) {
        SettingManager.GetInstance().SetSEEnable(false);
        _sprite.spriteName = "MuteSEOff";
        MusicManager.SetSoundVolume(0);
      } else {
        SettingManager.GetInstance().SetSEEnable(true);
        _sprite.spriteName = "MuteSEOn";
        MusicManager.SetSoundVolume(36);
      }
    }
  }

  void OnPress(bool pressed) {
    if (pressed) {
      // The sprite shrinks to 68 while pressed and returns to 75 on release.
      _sprite.transform.localScale = new Vector3(68, 68, 1);
    } else {
      _sprite.transform.localScale = new Vector3(75, 75, 1);
    }
  }
}
