/*
 * Maps integer ids to inspector-assigned music and effect clips and forwards playback to the
 * static SoundTool. Start stores the instance behind GetInstance and begins main-menu music, so
 * GetInstance is not usable before that Start has run. PlayBGM and PlaySE check SettingManager
 * first, then ignore the caller's volume in favour of fixed levels. PlaySE's source argument picks
 * one of five SoundTool channels, and each channel's switch accepts only its own subset of ids;
 * any other id plays nothing. The static setters scale a float by 100 into SoundTool's integer
 * levels.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour

{

    /// <summary>
    /// Only these two ids are handled by PlayBGM's switch. They share the numbers 2 and 3 with
    /// effect ids, but PlayBGM and PlaySE use separate switches, so the two sets never mix.
    /// </summary>
    public const int BGM_CLIP_BATTLE_BG = 2;
    public const int BGM_CLIP_MAINMENU =  3;

    /// <summary>
    /// Effect ids 1–21 are spread over sources 1, 2 and 3. Each source's switch in PlaySE accepts
    /// only part of them, and the same id can reach a different SoundTool channel depending on the
    /// source passed.
    /// </summary>
    public const int SE_CLIP_DESTROYING		= 1;
	public const int SE_CLIP_FALL_GROUND	= 2;
	public const int SE_CLIP_DESTROY		= 3;
	public const int SE_CLIP_MAGIC_LIGHT	= 4;
	public const int SE_CLIP_MAGIC_FIRE		= 5;
	public const int SE_CLIP_MAGIC_YELLOW	= 6;
	public const int SE_CLIP_MAGIC_CLOCK	= 7;
	public const int SE_CLIP_COMBO_2		= 8;
	public const int SE_CLIP_COMBO_3		= 9;
	public const int SE_CLIP_COMBO_4		= 10;
	public const int SE_CLIP_COMBO_5		= 11;
	public const int SE_CLIP_COMBO_6		= 12;
	public const int SE_CLIP_COMBO_7		= 13;
	public const int SE_CLIP_MGIC_ORIG		= 14;
    public const int SE_CLIP_STAGE_COMPLETE = 15;
    public const int SE_CLIP_CHAIN_OUT = 16;
    public const int SE_CLIP_WARNING = 17;
    public const int SE_CLIP_CORNS = 18;
    public const int SE_CLIP_USE_CORNS = 19;

    /// <summary>
    /// Handled only when PlaySE is called with source 2.
    /// </summary>
    public const int SE_CLIP_ROCK = 21;

	// battle effect sounds (source 4)
	
	public const int SE_CLIP_BATTLE_ARMY_BIRTH_1	= 101;
	public const int SE_CLIP_BATTLE_ARMY_BIRTH_2	= 102;
	public const int SE_CLIP_BATTLE_ARMY_BIRTH_3	= 103;
	public const int SE_CLIP_BATTLE_ARMY_BIRTH_4	= 104;
	public const int SE_CLIP_BATTLE_ARMY_BIRTH_5	= 105;
	public const int SE_CLIP_BATTLE_ARMY_BIRTH_6	= 106;
	public const int SE_CLIP_BATTLE_ARMY_BIRTH_7	= 107;
	public const int SE_CLIP_BATTLE_ARMY_BIRTH_8	= 108;
	public const int SE_CLIP_BATTLE_ARMY_BIRTH_9	= 109;
	public const int SE_CLIP_BATTLE_ARMY_BIRTH_10	= 110;
	public const int SE_CLIP_BATTLE_ARMY_BIRTH_11	= 111;
	public const int SE_CLIP_BATTLE_ARMY_BIRTH_12	= 112;
	
	/// <summary>
	/// Ids from 101 up, including 113–117, are handled by source 4; 116 is also the only id that
	/// source 5 accepts.
	/// </summary>
	public const int SE_CLIP_BATTLE_STAGE_VICTORY	= 113;

	public const int SE_CLIP_BATTLE_STAGE_FAILED	= 114;
	
	public const int SE_CLIP_BATTLE_GAME_START		= 115;
	
	public const int SE_CLIP_BATTLE_GAME_STAR		= 116;
	
	public const int SE_CLIP_BATTLE_RUBY			= 117;
	
	/// <summary>
	/// Hero attack ids pair up from 121 to 144: hero n uses 119 + 2n for its first attack and 120 +
	/// 2n for its second. For example, hero 3 gets 125 and 126.
	/// </summary>
	public const int SE_CLIP_BATTLE_HERO_1_ATTACK_1 = 121;
	public const int SE_CLIP_BATTLE_HERO_1_ATTACK_2	= 122;
	
	public const int SE_CLIP_BATTLE_HERO_2_ATTACK_1 = 123;
	public const int SE_CLIP_BATTLE_HERO_2_ATTACK_2	= 124;
	
	public const int SE_CLIP_BATTLE_HERO_3_ATTACK_1 = 125;
	public const int SE_CLIP_BATTLE_HERO_3_ATTACK_2	= 126;
	
	public const int SE_CLIP_BATTLE_HERO_4_ATTACK_1 = 127;
	public const int SE_CLIP_BATTLE_HERO_4_ATTACK_2	= 128;
	
	public const int SE_CLIP_BATTLE_HERO_5_ATTACK_1 = 129;
	public const int SE_CLIP_BATTLE_HERO_5_ATTACK_2	= 130;
	
	public const int SE_CLIP_BATTLE_HERO_6_ATTACK_1 = 131;
	public const int SE_CLIP_BATTLE_HERO_6_ATTACK_2	= 132;
	
	public const int SE_CLIP_BATTLE_HERO_7_ATTACK_1 = 133;
	public const int SE_CLIP_BATTLE_HERO_7_ATTACK_2	= 134;
	
	public const int SE_CLIP_BATTLE_HERO_8_ATTACK_1 = 135;
	public const int SE_CLIP_BATTLE_HERO_8_ATTACK_2	= 136;
	
	public const int SE_CLIP_BATTLE_HERO_9_ATTACK_1 = 137;
	public const int SE_CLIP_BATTLE_HERO_9_ATTACK_2	= 138;
	
	public const int SE_CLIP_BATTLE_HERO_10_ATTACK_1 = 139;
	public const int SE_CLIP_BATTLE_HERO_10_ATTACK_2	= 140;
	
	public const int SE_CLIP_BATTLE_HERO_11_ATTACK_1 = 141;
	public const int SE_CLIP_BATTLE_HERO_11_ATTACK_2	= 142;
	
	public const int SE_CLIP_BATTLE_HERO_12_ATTACK_1 = 143;
	public const int SE_CLIP_BATTLE_HERO_12_ATTACK_2	= 144;
	

	
	/// <summary>
	/// Clips are assigned in the Inspector and reached only through the switches in PlayBGM and
	/// PlaySE, so a new sound needs a constant, a field here and a case under the intended source.
	/// </summary>
	public AudioClip bgmClipBattlebg;
	public AudioClip bgmClipmainmenu;
	public AudioClip seClipDestroying;
	public AudioClip seClipFallGround;
	public AudioClip seClipDestroy;
	public AudioClip seMagicLight;
	public AudioClip seMagicFire;
	public AudioClip seMagicYellow;
	public AudioClip seMagicClock;
	public AudioClip seCombo2;
	public AudioClip seCombo3;
	public AudioClip seCombo4;
	public AudioClip seCombo5;
	public AudioClip seCombo6;
	public AudioClip seCombo7;
	public AudioClip seMagicOrig;
    public AudioClip seStageComplete;
    public AudioClip seChainOut;
    public AudioClip seWarning;
    public AudioClip seCorns;
    public AudioClip seUseCorns;
    public AudioClip seRock;
	/// <summary>
	/// Played only by PlayButtonClickSound, which has no id constant.
	/// </summary>
	public AudioClip seButton;

/// <summary>
/// Clips for battle ids 101–144, played through PlaySoundSE4; seGameStar is also played through
/// PlaySoundSE5 by source 5.
/// </summary>
public AudioClip seArmyBirth1;
public AudioClip seArmyBirth2;
public AudioClip seArmyBirth3;
public AudioClip seArmyBirth4;
public AudioClip seArmyBirth5;
public AudioClip seArmyBirth6;
public AudioClip seArmyBirth7;
public AudioClip seArmyBirth8;
public AudioClip seArmyBirth9;
public AudioClip seArmyBirth10;
public AudioClip seArmyBirth11;
public AudioClip seArmyBirth12;

public AudioClip seStageVictory;

public AudioClip seStageFailed;

public AudioClip seGameStart;

public AudioClip seGameStar;

public AudioClip seRuby;

public AudioClip seHero1Attack1;
public AudioClip seHero1Attack2;

public AudioClip seHero2Attack1;
public AudioClip seHero2Attack2;

public AudioClip seHero3Attack1;
public AudioClip seHero3Attack2;

public AudioClip seHero4Attack1;
public AudioClip seHero4Attack2;

public AudioClip seHero5Attack1;
public AudioClip seHero5Attack2;

public AudioClip seHero6Attack1;
public AudioClip seHero6Attack2;

public AudioClip seHero7Attack1;
public AudioClip seHero7Attack2;

public AudioClip seHero8Attack1;
public AudioClip seHero8Attack2;

public AudioClip seHero9Attack1;
public AudioClip seHero9Attack2;

public AudioClip seHero10Attack1;
public AudioClip seHero10Attack2;

public AudioClip seHero11Attack1;
public AudioClip seHero11Attack2;

public AudioClip seHero12Attack1;
public AudioClip seHero12Attack2;

	/// <summary>
	/// Set in Start, so GetInstance returns null until that Start has run; if more than one
	/// MusicManager starts, the last one to run Start replaces it.
	/// </summary>
	private static MusicManager _instance;
	
	// Use this for initialization
	void Start ()
	{
		
		
		// Must be assigned before the GetInstance call below, which would otherwise return null
		// when no earlier instance exists.
		_instance = this;
        Debug.Log("MusicManager start background music");
		// The volume passed here is overridden in PlayBGM.
		GetInstance().PlayBGM(BGM_CLIP_MAINMENU,100);
		
	}
	
	// Update is called once per frame
	void Update ()
	{	

	}
	
	/// <summary>
	/// Static accessor used by other scripts, e.g. button handlers call
	/// GetInstance().PlayButtonClickSound().
	/// </summary>
	public static MusicManager GetInstance()
	{
		return _instance;
	}
	
	/// <summary>
	/// The volume argument is always replaced: 0 when BGM is disabled in settings, otherwise 30.
	/// With BGM disabled the clip is still passed to SoundTool, at volume 0.
	/// </summary>
	public void PlayBGM(int id,int volume)
	{
		// SettingManager is read on every call, so a changed setting applies from the next
		// PlayBGM.
		if (!SettingManager.GetInstance().IsBGMEnable())
		{
			volume = 0;
		}
		else
		{
		    // Fixed level: PlayBGM(BGM_CLIP_MAINMENU, 100) plays at 30, not 100.
		    volume = 1 * 30;
		}
		
		// Unknown ids fall through the switch and play nothing.
		switch (id)
		{
			case BGM_CLIP_BATTLE_BG:
			{
				SoundTool.PlaySoundBGM(bgmClipBattlebg, volume);
				break;	
			}
            case BGM_CLIP_MAINMENU:
            {
                SoundTool.PlaySoundBGM(bgmClipmainmenu, volume);
                break; 
            }
				
		}
	}
	
	// stop all bgm
	public void StopBGM()
	{
		// StopBGM calls SoundTool.StopSound, whereas this class's StopSound calls
		// SoundTool.StopSE.
		SoundTool.StopSound();
	}
	
	public void StopSound()
	{
		SoundTool.StopSE();
	}

	public void PlaySEPending(int id,int volume)
	{
		
	}

	/// <summary>
	/// Calls SoundTool.PlaySoundSE directly at 36, the same channel and level as PlaySE with source
	/// 1, but needs no id.
	/// </summary>
	public void PlayButtonClickSound()
	{
		// Checks the effect setting, not the BGM one, so button clicks fall silent together with
		// the other effects.
		if (!SettingManager.GetInstance().IsSEEnable())
		{
			return;
		}
		
		SoundTool.PlaySoundSE(seButton, 36);
	}
	
	/// <summary>
	/// Plays an effect id on the channel chosen by source (1 through 5, default 1); an unlisted
	/// source, or an id its switch does not list, plays nothing. Returns before any lookup when
	/// effects are disabled in settings.
	/// </summary>
	public void PlaySE(int id, int volume, int source = 1)
	{
		// check sound setting 
		if (!SettingManager.GetInstance().IsSEEnable())
		{
			return;
		}
		
		
		// The caller's volume is discarded and every effect plays at 36; for example,
		// PlaySE(SE_CLIP_DESTROY, 80) plays at 36.
		volume = 1 * 36;
        // The outer switch picks the SoundTool channel and the inner one maps the id to a clip
        // field.
        switch (source)
        {
            // Source 1 accepts only ids 1–3 and plays them through PlaySoundSE.
            case 1:
            {
                switch (id)
                {
                    case SE_CLIP_DESTROYING:
                        SoundTool.PlaySoundSE(seClipDestroying, volume);
                        break;
                    case SE_CLIP_FALL_GROUND:
                        SoundTool.PlaySoundSE(seClipFallGround, volume);
                        break;
                    case SE_CLIP_DESTROY:
                        SoundTool.PlaySoundSE(seClipDestroy, volume);
                        break;
                }

                break;
            }
			//the voice when user get bonus for complete stage or a chain
            case 2:
            {
                // Source 2 routes through PlaySoundSE2 and accepts a different subset from sources
                // 1 and 3; for example, SE_CLIP_DESTROY (3) plays nothing here.
                switch (id)
                {
					//this is for complete the stage
                    case SE_CLIP_STAGE_COMPLETE:
                        // Stage-complete and chain-out are listed only under source 2; sources 1
                        // and 3 do not list them.
                        SoundTool.PlaySoundSE2(seStageComplete, volume);
                        break;
						//this is for chain up
                    case SE_CLIP_CHAIN_OUT:
                        SoundTool.PlaySoundSE2(seChainOut, volume);
                        break;

                    case SE_CLIP_WARNING:
                        SoundTool.PlaySoundSE2(seWarning, volume);
                        break;

                    case SE_CLIP_CORNS:
                        SoundTool.PlaySoundSE2(seCorns, volume);
                        break;

                    case SE_CLIP_USE_CORNS:
                        SoundTool.PlaySoundSE2(seUseCorns, volume);
                        break;
					// stone sound effect
					case SE_CLIP_ROCK:
                        // SE_CLIP_ROCK (21) is listed only here.
                        SoundTool.PlaySoundSE2(seRock, volume);
                        break;
						
						//combo 5..4..6
                    case SE_CLIP_COMBO_5:
                        SoundTool.PlaySoundSE2(seCombo5, volume);
                        break;
                    case SE_CLIP_COMBO_4:
                        SoundTool.PlaySoundSE2(seCombo4, volume);
                        break;
                    case SE_CLIP_COMBO_6:
                        SoundTool.PlaySoundSE2(seCombo6, volume);
                        break;
                    // SE_CLIP_MAGIC_CLOCK and combos 4–6 are listed under both source 2 and source
                    // 3, so the source decides which SoundTool channel plays them.
                    case SE_CLIP_MAGIC_CLOCK:
                        SoundTool.PlaySoundSE2(seMagicClock, volume);
                        break;

                }

                break;
            }
            case 3:
            {
                // Source 3 accepts every id from 1 through 14 and plays it through PlaySoundSE3;
                // ids 15 and above play nothing here.
                switch (id)
                {
                    case SE_CLIP_DESTROYING:
                        SoundTool.PlaySoundSE3(seClipDestroying, volume);
                        break;
                    case SE_CLIP_FALL_GROUND:
                        SoundTool.PlaySoundSE3(seClipFallGround, volume);
                        break;
                    case SE_CLIP_DESTROY:
                        SoundTool.PlaySoundSE3(seClipDestroy, volume);
                        break;
                    case SE_CLIP_MAGIC_LIGHT:
                        SoundTool.PlaySoundSE3(seMagicLight, volume);
                        break;
                    case SE_CLIP_MAGIC_FIRE:
                        SoundTool.PlaySoundSE3(seMagicFire, volume);
                        break;
                    case SE_CLIP_MAGIC_YELLOW:
                        SoundTool.PlaySoundSE3(seMagicYellow, volume);
                        break;
                    case SE_CLIP_MAGIC_CLOCK:
                        SoundTool.PlaySoundSE3(seMagicClock, volume);
                        break;
                    case SE_CLIP_COMBO_2:
                        SoundTool.PlaySoundSE3(seCombo2, volume);
                        break;
                    case SE_CLIP_COMBO_3:
                        SoundTool.PlaySoundSE3(seCombo3, volume);
                        break;
                    case SE_CLIP_COMBO_4:
                        SoundTool.PlaySoundSE3(seCombo4, volume);
                        break;
                    case SE_CLIP_COMBO_5:
                        SoundTool.PlaySoundSE3(seCombo5, volume);
                        break;
                    case SE_CLIP_COMBO_6:
                        SoundTool.PlaySoundSE3(seCombo6, volume);
                        break;
                    case SE_CLIP_COMBO_7:
                        SoundTool.PlaySoundSE3(seCombo7, volume);
                        break;
                    case SE_CLIP_MGIC_ORIG:
                        SoundTool.PlaySoundSE3(seMagicOrig, volume);
                        break;

                }

                break;
            }
			
			case 4:
            {
                // Source 4 accepts every battle id (101–117 and 121–144) and plays it through
                // PlaySoundSE4.
                switch (id)
                {
                    case SE_CLIP_BATTLE_ARMY_BIRTH_1:
                        SoundTool.PlaySoundSE4(seArmyBirth1, volume);
                        break;
                    case SE_CLIP_BATTLE_ARMY_BIRTH_2:
                        SoundTool.PlaySoundSE4(seArmyBirth2, volume);
                        break;
                    case SE_CLIP_BATTLE_ARMY_BIRTH_3:
                        SoundTool.PlaySoundSE4(seArmyBirth3, volume);
                        break;
                    case SE_CLIP_BATTLE_ARMY_BIRTH_4:
                        SoundTool.PlaySoundSE4(seArmyBirth4, volume);
                        break;
                    case SE_CLIP_BATTLE_ARMY_BIRTH_5:
                        SoundTool.PlaySoundSE4(seArmyBirth5, volume);
                        break;
                    case SE_CLIP_BATTLE_ARMY_BIRTH_6:
                        SoundTool.PlaySoundSE4(seArmyBirth6, volume);
                        break;
                    case SE_CLIP_BATTLE_ARMY_BIRTH_7:
                        SoundTool.PlaySoundSE4(seArmyBirth7, volume);
                        break;
                    case SE_CLIP_BATTLE_ARMY_BIRTH_8:
                        SoundTool.PlaySoundSE4(seArmyBirth8, volume);
                        break;
                    case SE_CLIP_BATTLE_ARMY_BIRTH_9:
                        SoundTool.PlaySoundSE4(seArmyBirth9, volume);
                        break;
                    case SE_CLIP_BATTLE_ARMY_BIRTH_10:
                        SoundTool.PlaySoundSE4(seArmyBirth10, volume);
                        break;
                    case SE_CLIP_BATTLE_ARMY_BIRTH_11:
                        SoundTool.PlaySoundSE4(seArmyBirth11, volume);
                        break;
                    case SE_CLIP_BATTLE_ARMY_BIRTH_12:
                        SoundTool.PlaySoundSE4(seArmyBirth12, volume);
                        break;
                    case SE_CLIP_BATTLE_STAGE_VICTORY:
                        SoundTool.PlaySoundSE4(seStageVictory, volume);
                        break;
                    case SE_CLIP_BATTLE_STAGE_FAILED:
                        SoundTool.PlaySoundSE4(seStageFailed, volume);
                        break;
                    case SE_CLIP_BATTLE_GAME_START:
                        SoundTool.PlaySoundSE4(seGameStart, volume);
                        break;
                    case SE_CLIP_BATTLE_GAME_STAR:
                        SoundTool.PlaySoundSE4(seGameStar, volume);
                        break;
                    case SE_CLIP_BATTLE_RUBY:
                        SoundTool.PlaySoundSE4(seRuby, volume);
                        break; 
                    case SE_CLIP_BATTLE_HERO_1_ATTACK_1:
                        SoundTool.PlaySoundSE4(seHero1Attack1, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_1_ATTACK_2:
                        SoundTool.PlaySoundSE4(seHero1Attack2, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_2_ATTACK_1:
                        SoundTool.PlaySoundSE4(seHero2Attack1, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_2_ATTACK_2:
                        SoundTool.PlaySoundSE4(seHero2Attack2, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_3_ATTACK_1:
                        SoundTool.PlaySoundSE4(seHero3Attack1, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_3_ATTACK_2:
                        SoundTool.PlaySoundSE4(seHero3Attack2, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_4_ATTACK_1:
                        SoundTool.PlaySoundSE4(seHero4Attack1, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_4_ATTACK_2:
                        SoundTool.PlaySoundSE4(seHero4Attack2, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_5_ATTACK_1:
                        SoundTool.PlaySoundSE4(seHero5Attack1, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_5_ATTACK_2:
                        SoundTool.PlaySoundSE4(seHero5Attack2, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_6_ATTACK_1:
                        SoundTool.PlaySoundSE4(seHero6Attack1, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_6_ATTACK_2:
                        SoundTool.PlaySoundSE4(seHero6Attack2, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_7_ATTACK_1:
                        SoundTool.PlaySoundSE4(seHero7Attack1, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_7_ATTACK_2:
                        SoundTool.PlaySoundSE4(seHero7Attack2, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_8_ATTACK_1:
                        SoundTool.PlaySoundSE4(seHero8Attack1, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_8_ATTACK_2:
                        SoundTool.PlaySoundSE4(seHero8Attack2, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_9_ATTACK_1:
                        SoundTool.PlaySoundSE4(seHero9Attack1, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_9_ATTACK_2:
                        SoundTool.PlaySoundSE4(seHero9Attack2, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_10_ATTACK_1:
                        SoundTool.PlaySoundSE4(seHero10Attack1, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_10_ATTACK_2:
                        SoundTool.PlaySoundSE4(seHero10Attack2, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_11_ATTACK_1:
                        SoundTool.PlaySoundSE4(seHero11Attack1, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_11_ATTACK_2:
                        SoundTool.PlaySoundSE4(seHero11Attack2, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_12_ATTACK_1:
                        SoundTool.PlaySoundSE4(seHero12Attack1, volume);
                        break;
                    case SE_CLIP_BATTLE_HERO_12_ATTACK_2:
                        SoundTool.PlaySoundSE4(seHero12Attack2, volume);
                        break;
                }

                break;
            }
			
			// Source 5 accepts only SE_CLIP_BATTLE_GAME_STAR, playing the same clip as source 4
			// but through PlaySoundSE5.
			case 5:
            {
                switch (id)
                {
                    case SE_CLIP_BATTLE_GAME_STAR:
                        SoundTool.PlaySoundSE5(seGameStar, volume);
                        break;
                }
				break;
            }
		}
	}
	
	
	/// <summary>
	/// Static, so it can be called before any MusicManager has started; the float becomes
	/// SoundTool's integer effect level after scaling by 100.
	/// </summary>
	public static void SetSoundVolume(float volume)
	{
		Debug.Log("SetSoundVolume  volume=" + volume);
        // Any positive value is replaced by 0.36, so the level is 36 for every positive input,
        // e.g. 0.8 → 36 and 0.1 → 36; an input of 0 stays 0 and gives level 0.
        if (volume > 0)
        {
            volume = (float)0.36;
        }

        SoundTool.setVolumeSE((int)(volume * 100)); 
	}
	
	/// <summary>
	/// Same pattern for music: positive input becomes 0.4 and sends level 40, e.g. 1.0 → 40 and
	/// 0.25 → 40, while 0 sends 0; PlayBGM itself plays at 30.
	/// </summary>
	public static void SetBGMVolume(float volume)
	{
		Debug.Log("SetBGMVolume  volume=" + volume);
        if (volume > 0)
        {
            volume = (float)0.4;
        }

        SoundTool.setVolumeBGM((int)(volume * 100));
	}
	
}
