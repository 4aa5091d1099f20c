/*
 * Holds the movement, attack and timed status-effect state of a battle unit that can move, on top
 * of CDUnit. InitParams fills the base stats, then this class's speed, attack range and damage
 * bounds, and resets the attackee, watchee and target bookkeeping. ApplyStateEffect and
 * AttackWithStateEffect each switch on an effect id. The matching case sets a flag, duration and
 * start time, then attaches a sprite from BattleEngine's state-effect prefab under the unit, sized
 * against GetSpriteWidth and GetSpriteHeight. AttackWithEffect spawns an attack animation whose
 * size and frames come from CDAttackEffectData. Subclasses supply the sprite size and react
 * through EnterState and LoseTarget.
 */
using System;
using System.Collections;
using UnityEngine;

public class CDMovableUnit : CDUnit
{
    /// <summary>
    /// Values stored in actionState through EnterState; IsDied treats only FALLING and DYING as
    /// dead.
    /// </summary>
    public const int ACTION_STATE_IDLE = 1;

    public const int ACTION_STATE_WALK = 2;

    public const int ACTION_STATE_ATTACK = 3;

    public const int ACTION_STATE_FALLING = 4;

    public const int ACTION_STATE_DYING = 5;

    public const int ACTION_STATE_WALK_TARGET = 6;

    public const int ACTION_STATE_READY = 7;

    public const int ACTION_STATE_DEREADY = 8;

    public const int ACTION_STATE_ATTACK_BASE = 9;

    public const int ACTION_STATE_WALK_BASE = 10;

    /// <summary>
    /// Effect ids: ApplyStateEffect handles HEAL and CRAZY, AttackWithStateEffect handles ICE_SLOW,
    /// ICE_FREEZE and TREE, and AttackWithEffect passes any id on to CDAttackEffectData lookups.
    /// </summary>
    public const int ATTACK_EFFECT_FIRE = 1;

    public const int ATTACK_EFFECT_BOMB_1 = 2;

    public const int ATTACK_EFFECT_TREE = 3;

    public const int ATTACK_EFFECT_ICE_FREEZE = 4;

    public const int ATTACK_EFFECT_ICE_SLOW = 5;

    public const int ATTACK_EFFECT_HEAL = 6;

    public const int ATTACK_EFFECT_SWORD = 7;

    public const int ATTACK_EFFECT_CRAZY = 8;

    public const float DIYING_ALPHA_DISAPPEAR_STEP = 0.008f;

    public const int VISIABLE_RANGE_RADIS = 100;

    protected float speed = 40f;

    // Attack
    protected AttackType attackType = AttackType.ATTACK_TYPE_LIGHT;

    /// <summary>
    /// Attack defaults below are overwritten by InitParams.
    /// </summary>
    protected float attackTimeGap = 0.9f;

    protected int attackMin = 4;

    protected int attackMax = 6;

    protected float attackRange = 30f;

    /// <summary>
    /// Reset by InitParams and NotifyAttackTargetDie to a fixed early DateTime, far before
    /// DateTime.Now.
    /// </summary>
    protected DateTime lastAttackTime;

    // State Effect
    protected int actionState = ACTION_STATE_IDLE;

    /// <summary>
    /// Each status effect keeps a flag, a duration in seconds and a DateTime.Now start stamp, all
    /// written together when the effect is applied; this class only sets them and never clears
    /// them.
    /// </summary>
    protected bool iceSlowFlag;

    /// <summary>
    /// Default slow strength, replaced by the reserve1 argument when ice slow is applied.
    /// </summary>
    protected float iceSlowFactor = 0.5f;

    protected float iceSlowTime = 2f;

    protected DateTime iceSlowStartTime;

    protected bool iceFreezeFlag;

    protected float iceFreezeTime = 2f;

    protected DateTime iceFreezeStartTime;

    protected bool treeFreezeFlag;

    protected float treeFreezeTime = 2f;

    protected DateTime treeFreezeStartTime;

    protected bool healFlag;

    protected int healAmount = 40;

    protected float healTime = 2f;

    protected DateTime healStartTime;

    protected bool crazyFlag;

    protected float crazyFactor = 2f;

    protected float crazyTime = 2f;

    protected DateTime crazyStartTime;

    // State Animation
    protected UISprite attacIceSlowStateSprite;

    protected UISprite attacIceFreezeStateSprite;

    protected UISprite attacTreeFreezeStateSprite;

    protected UISprite attacHealStateSprite;

    protected UISprite attacCrazyStateSprite;

    /// <summary>
    /// One index shared by all state effects, reset to 0 whenever any of them is applied.
    /// </summary>
    protected int attackStateFrameIndex;

    protected bool hero8Flag;

    public bool Hero8Flag
    {
        get
        {
            return hero8Flag;
        }

        set
        {
            hero8Flag = value;
        }
    }

    public float AttackRange
    {
        get
        {
            return attackRange;
        }
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Sets up a unit in one call: base stats go to the CDUnit overload, the rest to this class's
    /// fields. Calling it again wipes the attackee and watchee lists and the current target.
    /// </summary>
    public void InitParams(
        int _hp,
        CDUnit.DefenseType _defenseType,
        AttackType _attackType,
        int _attackableY,
        int _attackableWidth,
        float _speed,
        int _attackMin,
        int _attackMax,
        float _attackTimegap,
        float _attackRange,
        bool _flyUnitFlag = false
    )
    {
        // Base initialisation runs first so the fields set below are not touched by it.
        InitParams(_hp, _defenseType, _attackableY, _attackableWidth, _flyUnitFlag);
        speed = _speed;
        attackType = _attackType;
        attackMin = _attackMin;
        attackMax = _attackMax;
        attackTimeGap = _attackTimegap;
        attackRange = _attackRange;
        // Fresh lists replace any earlier ones, so previously tracked attackees and watchees are
        // dropped.
        attackeeList = new ArrayList();
        watcheeList = new ArrayList();
        attackTarget = null;
        // Clears the attack timestamp to a far-past value for a unit that has not attacked yet.
        lastAttackTime = new DateTime(1970, 1, 1);
    }

    public virtual void EnterState(int targetState)
    {
        actionState = targetState;
    }

    /// <summary>
    /// The base returns 0, which makes every effect size computed below 0 unless a subclass
    /// overrides these two methods.
    /// </summary>
    public virtual int GetSpriteWidth()
    {
        return 0;
    }

    public virtual int GetSpriteHeight()
    {
        return 0;
    }

    /// <summary>
    /// ArrayList.Remove leaves the list unchanged when d is not in it, so a repeated death notice
    /// is harmless.
    /// </summary>
    public void NotifyAttackeeDie(CDMovableUnit d)
    {
        attackeeList.Remove(d);
        if (attackeeList.Count <= 0)
        {
        }
    }

    /// <summary>
    /// Drops the current target and its attack timestamp before calling the LoseTarget hook, so an
    /// override sees the cleared state.
    /// </summary>
    public void NotifyAttackTargetDie(CDMovableUnit d)
    {
        attackTarget = null;
        lastAttackTime = new DateTime(1970, 1, 1);
        LoseTarget();
    }

    public bool IsDied()
    {
        if (actionState == ACTION_STATE_FALLING || actionState == ACTION_STATE_DYING)
        {
            return true;
        }
        return false;
    }

    public virtual void LoseTarget()
    {
    }

    /// <summary>
    /// Applies the helpful effects. For HEAL, reserve1 is the heal amount; for CRAZY, it is the
    /// crazy factor. Any other id does nothing.
    /// </summary>
    public void ApplyStateEffect(int effectId, float secs, float reserve1)
    {
        switch (effectId)
        {
        case ATTACK_EFFECT_HEAL:
            // A previous heal sprite is destroyed first, so reapplying the effect restarts its
            // timer and keeps one tracked sprite.
            if (attacHealStateSprite != null)
            {
                Destroy(attacHealStateSprite);
                attacHealStateSprite = null;
            }

            attackStateFrameIndex = 0;
            healFlag = true;
            // The cast truncates toward zero, e.g. 40.9 becomes 40.
            healAmount = (int)reserve1;
            healTime = secs;
            healStartTime = DateTime.Now;

            // draw the attacked state animation
            GameObject healEffectSprite = Instantiate(BattleEngine.GetInstance().attackStateEffectPrefab) as GameObject;
            healEffectSprite.transform.parent = transform;
            int healSampleWidth = 94;
            int healSampleHeight = 94;
            // Fits the effect inside the unit by taking the smaller ratio. For a 47x94 unit, the
            // ratios are 0.5 and 1.0, so scale is 0.5 and the effect becomes 94*0.5*1.2 = 56.4 on
            // each side.
            float healWidthScale = GetSpriteWidth() * 1.0f / healSampleWidth;
            float healHeightScale = GetSpriteHeight() * 1.0f / healSampleHeight;
            float healScale = healWidthScale;
            if (healHeightScale < healScale)
            {
                healScale = healHeightScale;
            }
            // The 1.2 factor makes the effect a fifth larger than the fitted size while keeping
            // its own aspect ratio.
            healEffectSprite.transform.localScale = new Vector3(healSampleWidth * healScale * 1.2f, healSampleHeight * healScale * 1.2f, 1);
            healEffectSprite.transform.localPosition = new Vector3(0, 0, -41f);
            attacHealStateSprite = healEffectSprite.GetComponent(typeof(UISprite)) as UISprite;

            break;

        case ATTACK_EFFECT_CRAZY:
            if (attacCrazyStateSprite != null)
            {
                Destroy(attacCrazyStateSprite);
                attacCrazyStateSprite = null;
            }

            attackStateFrameIndex = 0;
            crazyFlag = true;
            // reserve1 is stored as given, with no range check.
            crazyFactor = reserve1;
            crazyTime = secs;
            crazyStartTime = DateTime.Now;

            // draw the attacked state animation
            GameObject crazyEffectSprite = Instantiate(BattleEngine.GetInstance().attackStateEffectPrefab) as GameObject;
            crazyEffectSprite.transform.parent = transform;
            int crazySampleWidth = 42;
            int crazySampleHeight = 54;
            float crazyWidthScale = GetSpriteWidth() * 1.0f / crazySampleWidth;
            float crazyHeightScale = GetSpriteHeight() * 1.0f / crazySampleHeight;
            float crazyScale = crazyWidthScale;
            if (crazyHeightScale < crazyScale)
            {
                crazyScale = crazyHeightScale;
            }
            crazyEffectSprite.transform.localScale = new Vector3(crazySampleWidth * crazyScale * 1.2f, crazySampleHeight * crazyScale * 1.2f, 1);
            crazyEffectSprite.transform.localPosition = new Vector3(0, 0, -41f);
            attacCrazyStateSprite = crazyEffectSprite.GetComponent(typeof(UISprite)) as UISprite;

            break;
        }
    }

    /// <summary>
    /// Applies the hindering effects the same way as ApplyStateEffect. reserve1 is the slow factor
    /// for ICE_SLOW and is ignored by ICE_FREEZE and TREE; any other id does nothing.
    /// </summary>
    public void AttackWithStateEffect(int effectId, float secs, float reserve1)
    {
        switch (effectId)
        {
        case ATTACK_EFFECT_ICE_SLOW:
            if (attacIceSlowStateSprite != null)
            {
                Destroy(attacIceSlowStateSprite);
                attacIceSlowStateSprite = null;
            }

            attackStateFrameIndex = 0;
            iceSlowFlag = true;
            // Stored as given. With the default of 0.5, a caller passing 0.5 keeps the same
            // strength.
            iceSlowFactor = reserve1;
            iceSlowTime = secs;
            iceSlowStartTime = DateTime.Now;

            // draw the attacked state animation
            GameObject iceSlowEffectSprite = Instantiate(BattleEngine.GetInstance().attackStateEffectPrefab) as GameObject;
            iceSlowEffectSprite.transform.parent = transform;
            int iceSlowSampleWidth = 94;
            int iceSlowSampleHeight = 94;
            float iceSlowWidthScale = GetSpriteWidth() * 1.0f / iceSlowSampleWidth;
            float iceSlowHeightScale = GetSpriteHeight() * 1.0f / iceSlowSampleHeight;
            float iceSlowScale = iceSlowWidthScale;
            if (iceSlowHeightScale < iceSlowScale)
            {
                iceSlowScale = iceSlowHeightScale;
            }
            iceSlowEffectSprite.transform.localScale = new Vector3(iceSlowSampleWidth * iceSlowScale * 1.2f, iceSlowSampleHeight * iceSlowScale * 1.2f, 1);
            iceSlowEffectSprite.transform.localPosition = new Vector3(0, 0, -41f);
            attacIceSlowStateSprite = iceSlowEffectSprite.GetComponent(typeof(UISprite)) as UISprite;

            break;

        case ATTACK_EFFECT_ICE_FREEZE:
            if (attacIceFreezeStateSprite != null)
            {
                Destroy(attacIceFreezeStateSprite);
                attacIceFreezeStateSprite = null;
            }

            attackStateFrameIndex = 0;
            // Freeze takes only a duration; no strength value is read.
            iceFreezeFlag = true;
            iceFreezeTime = secs;
            iceFreezeStartTime = DateTime.Now;

            // draw the attacked state animation
            GameObject iceFreezeEffectSprite = Instantiate(BattleEngine.GetInstance().attackStateEffectPrefab) as GameObject;
            iceFreezeEffectSprite.transform.parent = transform;
            int iceFreezeSampleWidth = 55;
            int iceFreezeSampleHeight = 54;
            // With a 110x54 unit against the 55x54 sample, the ratios are 2.0 and 1.0, so scale is
            // 1.0 and the sprite becomes 66x64.8.
            float iceFreezeWidthScale = GetSpriteWidth() * 1.0f / iceFreezeSampleWidth;
            float iceFreezeHeightScale = GetSpriteHeight() * 1.0f / iceFreezeSampleHeight;
            float iceFreezeScale = iceFreezeWidthScale;
            if (iceFreezeHeightScale < iceFreezeScale)
            {
                iceFreezeScale = iceFreezeHeightScale;
            }
            iceFreezeEffectSprite.transform.localScale = new Vector3(iceFreezeSampleWidth * iceFreezeScale * 1.2f, iceFreezeSampleHeight * iceFreezeScale * 1.2f, 1);
            iceFreezeEffectSprite.transform.localPosition = new Vector3(0, 0, -41f);
            attacIceFreezeStateSprite = iceFreezeEffectSprite.GetComponent(typeof(UISprite)) as UISprite;
            break;

        case ATTACK_EFFECT_TREE:
            if (attacTreeFreezeStateSprite != null)
            {
                Destroy(attacTreeFreezeStateSprite);
                attacTreeFreezeStateSprite = null;
            }
            Debug.Log("CDMovableUnit  AttackWithStateEffect  tree effect");

            attackStateFrameIndex = 0;
            treeFreezeFlag = true;
            treeFreezeTime = secs;
            treeFreezeStartTime = DateTime.Now;

            // draw the attacked state animation
            GameObject treeFreezeEffectSprite = Instantiate(BattleEngine.GetInstance().attackStateEffectPrefab) as GameObject;
            treeFreezeEffectSprite.transform.parent = transform;
            int treeFreezeSampleWidth = 70;
            int treeFreezeSampleHeight = 55;
            float treeFreezeWidthScale = GetSpriteWidth() * 1.0f / treeFreezeSampleWidth;
            float treeFreezeHeightScale = GetSpriteHeight() * 1.0f / treeFreezeSampleHeight;
            float treeFreezeScale = treeFreezeWidthScale;
            if (treeFreezeHeightScale < treeFreezeScale)
            {
                treeFreezeScale = treeFreezeHeightScale;
            }
            // The tree effect is enlarged by 1.4 instead of the 1.2 used by the other state
            // effects.
            treeFreezeEffectSprite.transform.localScale = new Vector3(treeFreezeSampleWidth * treeFreezeScale * 1.4f, treeFreezeSampleHeight * treeFreezeScale * 1.4f, 1);
            treeFreezeEffectSprite.transform.localPosition = new Vector3(0, 0, -41f);
            attacTreeFreezeStateSprite = treeFreezeEffectSprite.GetComponent(typeof(UISprite)) as UISprite;

            break;
        }
    }

    /// <summary>
    /// Spawns the attack animation for effectId under this unit. Width, height, extra scale, sprite
    /// name prefix, frame count, frame speed and last frames are all looked up per id in
    /// CDAttackEffectData.
    /// </summary>
    public void AttackWithEffect(int effectId)
    {
        // draw the attacking animation
        GameObject attackEffectSprite = Instantiate(BattleEngine.GetInstance().attackEffectPrefab) as GameObject;
        attackEffectSprite.transform.parent = transform;
        int sampleWidth = CDAttackEffectData.GetInstance().GetEffectWidth(effectId);
        int sampleHeight = CDAttackEffectData.GetInstance().GetEffectHeight(effectId);
        // Same fit-inside rule as the state effects: the smaller of the two ratios wins, then the
        // per-effect scale from the data table replaces the fixed 1.2.
        float widthScale = GetSpriteWidth() * 1.0f / sampleWidth;
        float heightScale = GetSpriteHeight() * 1.0f / sampleHeight;
        float scale = widthScale;
        if (heightScale < scale)
        {
            scale = heightScale;
        }
        attackEffectSprite.transform.localScale = new Vector3(sampleWidth * scale * CDAttackEffectData.GetInstance().GetEffectScale(
            effectId
        ), sampleHeight * scale * CDAttackEffectData.GetInstance().GetEffectScale(effectId), 1);
        // Uses the same local offset as the state-effect sprites, centred on the unit.
        attackEffectSprite.transform.localPosition = new Vector3(0, 0, -41f);
        CDAttackEffect attackEffect = attackEffectSprite.GetComponent(typeof(CDAttackEffect)) as CDAttackEffect;
        // The animation component is configured only after its transform is placed, using the data
        // for the same effectId.
        attackEffect.InitParams(
            CDAttackEffectData.GetInstance().GetEffectSprteNamePrefix(effectId),
            CDAttackEffectData.GetInstance().GetEffectFrames(effectId),
            CDAttackEffectData.GetInstance().GetEffectFrameSpeed(effectId),
            CDAttackEffectData.GetInstance().GetLastFrames(effectId)
        );
    }
}
