/*
 * Drives one player hero unit from its anchor path through its attack and fall animations, with
 * pulsing ground lights under it. Start picks per-type animation counts and combat values from a
 * hero-type switch and passes them to the inherited InitParams. Each unpaused frame, Update
 * animates the lights, keeps sprite depths tied to the hero's y, and advances a state machine
 * keyed on actionState and frameIndex. NotifyRightMatch and NotifyWrongMatch move the hero between
 * attack states, and a right match also calls BattleEngine to fire bullets. SetHeroType,
 * SetAnchors and SetOffsetRadis are called on the hero from elsewhere; SetHeroType only changes
 * sprites and stats if it runs before Start.
 */
using System;
using UnityEngine;

public class CDPlayerHero : CDMovableUnit
{
#region Constants

    private const int LIGHT_WIDTH = 100;
    private const int LIGHT_HEIGHT = 50;
    /// <summary>
    /// Each lamp base's alpha starts at this value and falls linearly toward zero over one
    /// LIGHT_BASE_FRAME cycle.
    /// </summary>
    private const float MAX_LIGHT_BASE_ALPHA = 0.9f;
    /// <summary>
    /// Lamp bases grow from zero to this many times an 80 by 40 base size over one cycle, so they
    /// reach about 160 by 80.
    /// </summary>
    private const float MAX_LIGHT_BASE_SCALE = 2f;
    /// <summary>
    /// The light cube's alpha moves by this amount each frame, so a fade from 1 to 0 takes about 34
    /// frames.
    /// </summary>
    private const float LIGHT_CUBE_ALPHA_STEP = 0.03f;
    /// <summary>
    /// Length of the lamp base cycle in frames; the three bases run 40 frames apart within it.
    /// </summary>
    private const int LIGHT_BASE_FRAME = 120;
    /// <summary>
    /// Applied once in Start as the light cube's local scale.
    /// </summary>
    private const int LIGHT_CUBE_WIDTH = 100;
    private const int LIGHT_CUBE_HEIGHT = 50;

    public const int HERO_7_OFFSET_Y = 16;

    // Hero action states, used in the same switches as the inherited ACTION_STATE_IDLE/DYING, so
    // they follow CDMovableUnit's 1-10.
    public const int ACTION_STATE_WALKING = 11;
    public const int ACTION_STATE_ATTACK_IDLE = 12;
    public const int ACTION_STATE_ATTACK_FLYING = 13;
    public const int ACTION_STATE_FIRE_IDLE = 14;
    public const int ACTION_STATE_FIRE_FALLING = 15;
    public const int ACTION_STATE_FIRE_DYING = 16;

#region Preparation For _heroData
    /// <summary>
    /// InitParamsForHeroType and NotifyRightMatch switch on these twelve ids; a heroType outside 1
    /// to 12 matches no case in either switch.
    /// </summary>
    public const int TOTOAL_HERO_UNITS = 12;
    public const int HERO_UNIT_HERO_1 = 1;   
    public const int HERO_UNIT_HERO_2 = 2;   
    public const int HERO_UNIT_HERO_3 = 3;   
    public const int HERO_UNIT_HERO_4 = 4;  
    public const int HERO_UNIT_HERO_5 = 5;   
    public const int HERO_UNIT_HERO_6 = 6;   
    public const int HERO_UNIT_HERO_7 = 7; 
    public const int HERO_UNIT_HERO_8 = 8; 
    public const int HERO_UNIT_HERO_9 = 9;
    public const int HERO_UNIT_HERO_10 = 10; 
    public const int HERO_UNIT_HERO_11 = 11; 
    public const int HERO_UNIT_HERO_12 = 12; 
#endregion
#endregion

    /// <summary>
    /// Laid out by InitHPBar and then kept inactive on every frame by UpdateHPBar.
    /// </summary>
    public UISprite hpBarBg;
	public UISprite hpBarFg;

    /// <summary>
    /// The three bases and the cube are rescaled, faded and depth-sorted each frame by
    /// UpdateHeroLight.
    /// </summary>
    public UISprite lightBase1;
    public UISprite lightBase2;
    public UISprite lightBase3;
    public UISprite lightCube;

	private int lightFrameIndex; // the NO. of the game light frame
	
	/// <summary>
	/// Points at one of the hero_N_Data rows once InitParamsForHeroType runs. Entries 0 to 9 map to
	/// attackable Y, attackable width, speed, attack range, cube type, bullet X offset, bullet Y
	/// offset, bullet frames, bullet speed and bullet Y factor, in the order they are passed to
	/// InitParams.
	/// </summary>
	private float[] _heroData;

    /*
     * Format of "sid = 1" level for example:
     * 1 2 200 1450 : 100 100 : 200 500 : 200 900 : 100 1450 : 1400 1450;
     * 
     * anchors [1,2,3,4, .....]  where[1,2] = 200, 1450 ; [3,4] = 100, 100 ; [5,6] = 200,500 ; 
     * 遍历 anchors 得到英雄的任务路径！
     */
	private int[] anchors;

	/// <summary>
	/// Walk animation length in frames and game ticks per frame. Update divides frameIndex by the
	/// speed value, so each *FrameSpeed field must be non-zero before Update runs.
	/// </summary>
	private int walkSpriteNum;
	private int walkSpriteFrameSpeed;
	private int attackSpriteNum;
	private int attackSpriteFrameSpeed;
	/// <summary>
	/// Number of the attack frame that ATTACK_IDLE holds on and loops; FIRE_IDLE plays frames from
	/// this one back to 1.
	/// </summary>
	private int attackTriggerFrame;
	private int fallSpriteNum;
	private int fallSpriteFrameSpeed;
	
	/// <summary>
	/// Sprite offsets used in attack and fall states. The X values are negated when the hero faces
	/// left, so the mirrored image stays aligned.
	/// </summary>
	private int attackSpriteFixX;
	private int attackSpriteFixY;
	private int fallSpriteFixX;
	private int fallSpriteFixY;

	private UISprite sprite;
	/// <summary>
	/// Added to every anchor's coordinates when the walking target is computed.
	/// </summary>
	private int xOffsetFromAnchor;
	private int yOffsetFromAnchor;
	
	//Light Cube
	private bool lightCubeDisappearFlag = true;

	//默认顺序是第一个英雄： HERO_UNIT_HERO_1
	private float[] hero_1_Data = new float[]{3, 17, 18, 18, 3, 10, 20, 7, 700, 0.03f}; 
    /// <summary>
    /// Same layout as _heroData. For hero 2 this gives attackable Y 3, width 22, speed 18, range
    /// 22, cube 3, bullet offset (10, 24), 10 bullet frames, bullet speed 500 and Y factor 0.03.
    /// </summary>
    private float[] hero_2_Data	= new float[]{3, 22, 18, 22, 3, 10, 24, 10, 500, 0.03f}; 
    private float[] hero_3_Data = new float[]{3, 27, 18, 25, 2, 10, 20, 4, 700, 0.02f};
    private float[] hero_4_Data = new float[]{3, 22, 18, 22, 2, 10, 20, 4, 700, 0.02f}; 
    private float[] hero_5_Data = new float[]{3, 42, 15, 42, 1, 7, 5, 2, 700, 0.023f}; 
    private float[] hero_6_Data = new float[]{3, 22, 18, 22, 1, 5, 22, 2, 500, 0.005f}; 
    private float[] hero_7_Data = new float[]{3, 35, 18, 35, 6, 10, 20, 2, 1000, 0.0f};
    private float[] hero_8_Data = new float[]{3, 30, 18, 30, 6, 10, 20, 3, 1000, 0.0f};
    private float[] hero_9_Data = new float[]{3, 25, 18, 25, 4, 10, 20, 8, 500, 0.01f};
    private float[] hero_10_Data = new float[]{3, 21, 18, 21, 4, 10, 20, 4, 700, 0f};
    private float[] hero_11_Data = new float[]{3, 42, 18, 42, 5, 10, 20, 4, 700, 0.02f};
    private float[] hero_12_Data = new float[]{3, 25, 18, 25, 5, 10, 20, 3, 600, 0.02f};

    /// <summary>
    /// nextAnchorIndex is 1-based: anchor n reads anchors[2n-2] and anchors[2n-1]. The bullet
    /// fields and cubeType keep these defaults unless InitParams overwrites them.
    /// </summary>
    private int heroType = 1;
    private int nextAnchorIndex = 1;
    private int totalAnchorNum = 1;
    private int cubeType = 1;
    private int bulletOffsetX = 10;
    private int bulletOffsetY = 30;
    private int totalBulletFrames = 10;
    private int bulletSpeed = 800;
    private float bulletYFactor = 0.03f;
    private string spriteNamePrefix = "HeroRed1";
    /// <summary>
    /// Tracks which way the image sprite has been rotated; every 180 degree flip in Update updates
    /// it.
    /// </summary>
    private int headDirection = CDUnit.HEAD_DIRECTION_RIGHT;

    /// <summary>
    /// Runs once after the setters. Order matters because the sprite lookup, the type parameters
    /// and the HP bar layout each depend on an earlier step.
    /// </summary>
    void Start()
    {
        // sprite is still null here, so the EnterState override only runs base.EnterState and
        // skips the sprite offset. With no anchors loaded, totalAnchorNum is 0 and the hero starts
        // idle.
        if(nextAnchorIndex <= totalAnchorNum)
        {
            this.EnterState(ACTION_STATE_WALKING);
        }
        else
        {
            this.EnterState(ACTION_STATE_IDLE);
        }

		// Must run before the cube sprite name below, because it sets cubeType from the hero's
		// data row; it also picks spriteNamePrefix used in the next lines.
		InitParamsForHeroType();
		
		this.frameIndex = 0;

		// The visible body is the child named "image"; every animation, flip and offset in this
		// class acts on it rather than on the root transform.
		this.sprite = this.transform.FindChild("image").GetComponent(typeof(UISprite)) as UISprite;
		this.sprite.spriteName = spriteNamePrefix + "_idle" ; // Idle State Of Hero!!
		this.sprite.MakePixelPerfect();

        // Walking always starts from the first anchor, even if nextAnchorIndex was changed before
        // Start.
        this.nextAnchorIndex = 1;
        // Must follow the sprite lookup, because InitHPBar reads the sprite's y scale.
        this.InitHPBar();
		
		//Light
		
        this.lightCube.spriteName = "HeroLight_Cube" + cubeType;
        this.lightCube.transform.localScale = new Vector3(LIGHT_CUBE_WIDTH, LIGHT_CUBE_HEIGHT, 1f);
    }

    /// <summary>
    /// Both bars are centred on x 0 above the sprite. The foreground sits 1 unit inside the
    /// background on each side: 2 units shorter and 2 high inside a 4-high background.
    /// </summary>
    public void InitHPBar()
    {
        // z uses the same y / 10 - 20 rule as the sprites and lights, so the bar shares the hero's
        // depth.
        this.hpBarBg.transform.localPosition = new Vector3(-hpBarLen / 2, this.sprite.transform.localScale.y, this.transform.localPosition.y / 10f - 20f);

        this.hpBarBg.transform.localScale = new Vector3(hpBarLen, 4f, 1);

        //Position
        this.hpBarFg.transform.localPosition = new Vector3(-hpBarLen / 2 + 1, this.sprite.transform.localScale.y + 1, this.transform.localPosition.y / 10f - 20f);

        //Size
        this.hpBarFg.transform.localScale = new Vector3(hpBarLen - 2, 2f, 1);

        //Color
        this.hpBarFg.color = new Color(0, 0, 1, 1);
        
        // Both bars are created but left hidden.
        this.hpBarBg.gameObject.active = false;
        this.hpBarFg.gameObject.active = false;
    }

	/// <summary>
	/// Called every frame from Update and only re-hides the bars, so they never show while this
	/// class runs.
	/// </summary>
	public void UpdateHPBar()
    {
        this.hpBarBg.gameObject.active = false;
        this.hpBarFg.gameObject.active = false;
    }

    /// <summary>
    /// Moves the hero's image sprite, not a light, to z = y / 10 - 20. For example a hero at y 500
    /// gets z 30.
    /// </summary>
    public void UpdateLightZOrder()
    {
        this.sprite.transform.localPosition = new Vector3(this.sprite.transform.localPosition.x, this.sprite.transform.localPosition.y, this.transform.localPosition.y / 10f - 20f);
    }

	/// <summary>
	/// Order each frame: lights, HP bar and depth are updated first, then frameIndex is advanced,
	/// then the state's animation step runs with the new frameIndex.
	/// </summary>
	void Update()
	{
        // Pausing freezes everything, frame counters included, so animations resume exactly where
        // they stopped.
        if (GameEngine.GetInstance().IsGamePause())
        {
            return;
        }

        UpdateHeroLight();
        UpdateHPBar();
        UpdateLightZOrder();

		// Incremented before the switch, so a state entered with frameIndex 0 first draws
		// frameIndex 1.
		this.frameIndex++;

		switch(this.actionState)
		{
			case ACTION_STATE_IDLE:{
                break;
            }
            case ACTION_STATE_WALKING:
            {
                // Frame number is frameIndex / speed + 1. For hero 1 (speed 12, 8 frames) ticks 84
                // to 95 show walk_8; at 96 the number would be 9, so frameIndex restarts at 1 and
                // walk_1 shows.
                if (frameIndex / walkSpriteFrameSpeed + 1 > walkSpriteNum)
                {
                    this.frameIndex = 1;
                }
                this.sprite.spriteName = spriteNamePrefix + "_walk_" + (frameIndex / walkSpriteFrameSpeed + 1);
                this.sprite.MakePixelPerfect();

                // Once the last anchor is passed, the walking state still cycles the walk sprite
                // but no longer moves.
                if (nextAnchorIndex <= totalAnchorNum)
                {
                    // Target is the anchor plus the offset from SetOffsetRadis; z is 0, so the
                    // direction below also pulls z toward 0.
                    Vector3 targetPos = new Vector3(anchors[(nextAnchorIndex - 1) * 2] + xOffsetFromAnchor, anchors[(nextAnchorIndex - 1) * 2 + 1] + yOffsetFromAnchor, 0);

                    // Rotating the image 180 degrees about Y mirrors it.
                    // AjustPosAccordingDirection then re-places the sprite for the new facing.
                    if (targetPos.x < this.transform.localPosition.x && headDirection == CDUnit.HEAD_DIRECTION_RIGHT)
                    {
                        sprite.transform.Rotate(new Vector3(0, 1, 0), 180);
                        headDirection = CDUnit.HEAD_DIRECTION_LEFT;
                        AjustPosAccordingDirection();
                    }

                    if (targetPos.x > this.transform.localPosition.x && headDirection == CDUnit.HEAD_DIRECTION_LEFT)
                    {
                        sprite.transform.Rotate(new Vector3(0, 1, 0), -180);
                        headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
                        AjustPosAccordingDirection();
                    }

                    // Arrival is tested by comparing the squared distance with this frame's step
                    // length.
                    Vector3 direction = targetPos - this.transform.localPosition;
                    if (direction.sqrMagnitude < this.speed * Time.deltaTime)
                    {
                        // Advancing here means the step below still moves toward the anchor just
                        // reached; the next frame targets the new anchor.
                        this.nextAnchorIndex++;

                        // After the final anchor the hero turns back to face right and shows the
                        // idle sprite.
                        if (nextAnchorIndex > totalAnchorNum)
                        {
                            this.EnterState(ACTION_STATE_IDLE);
                            if (headDirection == CDUnit.HEAD_DIRECTION_LEFT)
                            {
                                sprite.transform.Rotate(new Vector3(0, 1, 0), -180);
                                headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
                                AjustPosAccordingDirection();
                            }
                            this.sprite.spriteName = spriteNamePrefix + "_idle";
                        }
                    }
                    // Moves a fixed speed * deltaTime per frame, so walking speed does not depend
                    // on frame rate.
                    direction = direction.normalized;
                    direction = direction * this.speed * Time.deltaTime;

                    this.transform.localPosition += direction;
                    // Both branches set the same z, which keeps the sprite's depth following the
                    // hero's y while it walks.
                    if (headDirection == CDUnit.HEAD_DIRECTION_LEFT)
                    {
                        sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, sprite.transform.localPosition.y, this.transform.localPosition.y / 10f - 20f);
                    }
                    else
                    {
                        sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, sprite.transform.localPosition.y, this.transform.localPosition.y / 10f - 20f);
                    }
                }
            }
                break;
			// Plays the attack strip backwards from attackTriggerFrame to frame 1, then returns to
			// idle. It is entered from NotifyWrongMatch.
			case ACTION_STATE_FIRE_IDLE:
            {
                // Faces the enemy returned by GetFirstEnemy; with no enemy, the facing stays as it
                // is.
                firstEnemy = BattleEngine.GetInstance().GetFirstEnemy();
                if (firstEnemy != null)
                {
                    if (firstEnemy.transform.localPosition.x < this.transform.localPosition.x && headDirection == CDUnit.HEAD_DIRECTION_RIGHT)
                    {
                        sprite.transform.Rotate(new Vector3(0, 1, 0), 180);
                        headDirection = CDUnit.HEAD_DIRECTION_LEFT;
                        AjustPosAccordingDirection();
                    }

                    if (firstEnemy.transform.localPosition.x > this.transform.localPosition.x && headDirection == CDUnit.HEAD_DIRECTION_LEFT)
                    {
                        sprite.transform.Rotate(new Vector3(0, 1, 0), -180);
                        headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
                        AjustPosAccordingDirection();
                    }
                }

                //Action を回す！！！特殊な調整。
                if (heroType == HERO_UNIT_HERO_8 && headDirection == CDUnit.HEAD_DIRECTION_LEFT)
                {
                    // Hero 8 is turned straight back to the right after any left turn above, so in
                    // attack states it always faces right, whichever side the enemy is on.
                    sprite.transform.Rotate(new Vector3(0, 1, 0), -180);
                    headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
                    AjustPosAccordingDirection();
                }


                // Hero 1 (trigger 4, speed 12) from frameIndex 1: ticks 1 to 11 show attack_4, 12
                // to 23 attack_3, up to 36 to 47 attack_1. At 48 the frame number would be 5, so
                // the hero goes idle.
                if (frameIndex / attackSpriteFrameSpeed + 1 <= attackTriggerFrame)
                {
                    this.sprite.spriteName = spriteNamePrefix + "_attack_" + (attackTriggerFrame - frameIndex / attackSpriteFrameSpeed);
                    this.sprite.MakePixelPerfect();
                }
                else
                {
                    // frameIndex is reset so the idle state and any later attack start counting
                    // from 0.
                    this.EnterState(ACTION_STATE_IDLE);
                    this.sprite.spriteName = spriteNamePrefix + "_idle";
                    this.sprite.MakePixelPerfect();
                    this.frameIndex = 0;
                }
            }
				break;
			// Wind-up: plays attack frames 1 to attackTriggerFrame, then holds on the trigger
			// frame until NotifyRightMatch or NotifyWrongMatch moves the hero on.
			case ACTION_STATE_ATTACK_IDLE:
            {
                firstEnemy = BattleEngine.GetInstance().GetFirstEnemy();
                if (firstEnemy != null)
                {
                    if (firstEnemy.transform.localPosition.x < this.transform.localPosition.x && headDirection == CDUnit.HEAD_DIRECTION_RIGHT)
                    {
                        sprite.transform.Rotate(new Vector3(0, 1, 0), 180);
                        headDirection = CDUnit.HEAD_DIRECTION_LEFT;
                        AjustPosAccordingDirection();
                    }

                    if (firstEnemy.transform.localPosition.x > this.transform.localPosition.x && headDirection == CDUnit.HEAD_DIRECTION_LEFT)
                    {
                        sprite.transform.Rotate(new Vector3(0, 1, 0), -180);
                        headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
                        AjustPosAccordingDirection();
                    }
                }
                //Action を回す！！！特殊な調整。
                if (heroType == HERO_UNIT_HERO_8 && headDirection == CDUnit.HEAD_DIRECTION_LEFT)
                {
                    sprite.transform.Rotate(new Vector3(0, 1, 0), -180);
                    headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
                    AjustPosAccordingDirection();
                }


                // Past the trigger frame nothing is drawn here, but the loop below keeps
                // frameIndex from getting there.
                if (frameIndex / attackSpriteFrameSpeed + 1 <= attackTriggerFrame)
                {
                    this.sprite.spriteName = spriteNamePrefix + "_attack_" + (frameIndex / attackSpriteFrameSpeed + 1);
                    this.sprite.MakePixelPerfect();

                    // Pulses alpha over the last two wind-up frames. For speed 12 the offset from
                    // mid-frame runs 0 to 6, giving alpha from 1.6 at mid-frame down to 0.6 at
                    // frame edges.
                    if (frameIndex / attackSpriteFrameSpeed + 1 == attackTriggerFrame || frameIndex / attackSpriteFrameSpeed + 1 == (attackTriggerFrame - 1))
                    {
                        this.sprite.alpha = 1.6f - Mathf.Abs(frameIndex % attackSpriteFrameSpeed - attackSpriteFrameSpeed / 2) * 2f / attackSpriteFrameSpeed;
                    }

                    // For hero 1 frameIndex 47 jumps back to 36, so the hero loops attack_4 until
                    // a match notification arrives.
                    if (frameIndex == (attackTriggerFrame * attackSpriteFrameSpeed - 1))
                    {
                        frameIndex = (attackTriggerFrame - 1) * attackSpriteFrameSpeed;
                    }
                }
            }
				break;
			// Plays the rest of the attack strip after a right match, then goes back to the
			// wind-up hold with frameIndex 0.
			case ACTION_STATE_ATTACK_FLYING:
            {
                firstEnemy = BattleEngine.GetInstance().GetFirstEnemy();
                if (firstEnemy != null)
                {
                    if (firstEnemy.transform.localPosition.x < this.transform.localPosition.x && headDirection == CDUnit.HEAD_DIRECTION_RIGHT)
                    {
                        sprite.transform.Rotate(new Vector3(0, 1, 0), 180);
                        headDirection = CDUnit.HEAD_DIRECTION_LEFT;
                        AjustPosAccordingDirection();
                    }

                    if (firstEnemy.transform.localPosition.x > this.transform.localPosition.x && headDirection == CDUnit.HEAD_DIRECTION_LEFT)
                    {
                        sprite.transform.Rotate(new Vector3(0, 1, 0), -180);
                        headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
                        AjustPosAccordingDirection();
                    }
                }

                if(heroType == HERO_UNIT_HERO_8 && headDirection == CDUnit.HEAD_DIRECTION_LEFT)
                {
                    sprite.transform.Rotate(new Vector3(0, 1, 0), -180);
                    headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
                    AjustPosAccordingDirection();
                }

				// NotifyRightMatch sets frameIndex to (trigger - 1) * speed. For hero 1 that is
				// 36, so this state shows attack_4 through attack_12 and ends at tick 144.
				if(frameIndex/attackSpriteFrameSpeed + 1 <= attackSpriteNum){
					this.sprite.spriteName = spriteNamePrefix + "_attack_" + (frameIndex/attackSpriteFrameSpeed + 1);
					this.sprite.MakePixelPerfect();
				}else{					
					// Going back to ATTACK_IDLE lets the hero wind up again for the next match.
					this.EnterState(ACTION_STATE_ATTACK_IDLE);
					this.frameIndex = 0;
				}
			}
				break;
			// Plays fallSpriteNum fall frames, then moves to FIRE_DYING.
			case ACTION_STATE_FIRE_FALLING:
				if(frameIndex/fallSpriteFrameSpeed + 1 <= fallSpriteNum){
					this.sprite.spriteName = spriteNamePrefix + "_fall_" + (frameIndex/fallSpriteFrameSpeed + 1);
					this.sprite.MakePixelPerfect();
				}else{
					this.EnterState(ACTION_STATE_FIRE_DYING);
				}
				break;
			// Fades by the inherited step each frame and destroys the hero's GameObject once alpha
			// reaches 0.
			case ACTION_STATE_FIRE_DYING:{
				sprite.alpha -= DIYING_ALPHA_DISAPPEAR_STEP;
				if(sprite.alpha <= 0){
					GameObject.Destroy(this.gameObject);
				}
			}
				break;
		}
	}

	//英雄 Light 的更新
	public void UpdateHeroLight()
    {
        // lightFrameIndex advances even when the hero is idle, so the lights pulse in every state
        // except pause.
        this.lightFrameIndex++;

		// Position of base 1 in the 120-frame cycle. At index 60 its scale is (80, 40, 1) and its
		// alpha 0.45; just before it wraps it is near full size and almost invisible.
		int lampBaseIndex = lightFrameIndex % LIGHT_BASE_FRAME;
		//Lamp Base 1
        this.lightBase1.transform.localScale = new Vector3(80 * (lampBaseIndex * MAX_LIGHT_BASE_SCALE) / LIGHT_BASE_FRAME, 40 * (lampBaseIndex * MAX_LIGHT_BASE_SCALE) / LIGHT_BASE_FRAME, 1);
		this.lightBase1.alpha = MAX_LIGHT_BASE_ALPHA - (lampBaseIndex * (MAX_LIGHT_BASE_ALPHA / LIGHT_BASE_FRAME));
		
		//Lamp Base 2
		lampBaseIndex = (lampBaseIndex + 40) % LIGHT_BASE_FRAME;
        // Base 2 runs 40 frames ahead of base 1, and base 3 (index + 80) runs 40 ahead of base 2,
        // so one ring starts every 40 frames.
        this.lightBase2.transform.localScale = new Vector3(80 * (lampBaseIndex * MAX_LIGHT_BASE_SCALE) / LIGHT_BASE_FRAME, 40 * (lampBaseIndex * MAX_LIGHT_BASE_SCALE) / LIGHT_BASE_FRAME, 1);
		this.lightBase2.alpha = MAX_LIGHT_BASE_ALPHA - (lampBaseIndex * (MAX_LIGHT_BASE_ALPHA / LIGHT_BASE_FRAME));
		
		//Lamp Base 3
		lampBaseIndex = (lampBaseIndex + 40) % LIGHT_BASE_FRAME;
        this.lightBase3.transform.localScale = new Vector3(80 * (lampBaseIndex * MAX_LIGHT_BASE_SCALE) / LIGHT_BASE_FRAME, 40 * (lampBaseIndex * MAX_LIGHT_BASE_SCALE) / LIGHT_BASE_FRAME, 1);
		this.lightBase3.alpha = MAX_LIGHT_BASE_ALPHA - (lampBaseIndex * (MAX_LIGHT_BASE_ALPHA / LIGHT_BASE_FRAME));
		
		//Lamp Cube
         if(lightCubeDisappearFlag)
        {
            // Ping-pongs the cube alpha between 0 and 1. The direction flips once alpha is within
            // one step of an end, but that frame's step still goes the old way, so alpha can pass
            // 0 or 1 by less than one step.
            if (lightCube.alpha <= LIGHT_CUBE_ALPHA_STEP)
            {
				lightCubeDisappearFlag = false;
			}
            lightCube.alpha -= LIGHT_CUBE_ALPHA_STEP;
		}
		else
        {
            if (1 - lightCube.alpha <= LIGHT_CUBE_ALPHA_STEP)
            {
				lightCubeDisappearFlag = true;
			}
            lightCube.alpha += LIGHT_CUBE_ALPHA_STEP;
		}

        // Keeps all four light sprites at the same y-based z as the hero.
        this.lightBase1.transform.localPosition = new Vector3(this.lightBase1.transform.localPosition.x, this.lightBase1.transform.localPosition.y, this.transform.localPosition.y / 10f - 20f);
        this.lightBase2.transform.localPosition = new Vector3(this.lightBase2.transform.localPosition.x, this.lightBase2.transform.localPosition.y, this.transform.localPosition.y / 10f - 20f);
        this.lightBase3.transform.localPosition = new Vector3(this.lightBase3.transform.localPosition.x, this.lightBase3.transform.localPosition.y, this.transform.localPosition.y / 10f - 20f);
        this.lightCube.transform.localPosition = new Vector3(this.lightCube.transform.localPosition.x, this.lightCube.transform.localPosition.y, this.transform.localPosition.y / 10f - 20f);
	}

	/// <summary>
	/// Places the image sprite for the current state and facing. Idle, walking and dying centre it;
	/// attack and fall states use the per-type fix offsets, with X negated when facing left.
	/// </summary>
	public void AjustPosAccordingDirection()
	{
		switch(this.actionState){
			case ACTION_STATE_IDLE:
			case ACTION_STATE_WALKING:
			case ACTION_STATE_DYING:
				{
					sprite.transform.localPosition = new Vector3(0, 0, sprite.transform.localPosition.z);
				}
				break;
			case ACTION_STATE_ATTACK_FLYING:
			case ACTION_STATE_ATTACK_IDLE:
			{
				// For hero 8 (attackSpriteFixX 20) this puts the sprite at x 20 facing right and x
				// -20 facing left.
				if(headDirection == CDUnit.HEAD_DIRECTION_RIGHT){
					sprite.transform.localPosition = new Vector3(this.attackSpriteFixX, this.attackSpriteFixY, sprite.transform.localPosition.z);
				}else{
					sprite.transform.localPosition = new Vector3(-this.attackSpriteFixX, this.attackSpriteFixY, sprite.transform.localPosition.z);
				}
			}
				break;
			case ACTION_STATE_FIRE_FALLING:
			case ACTION_STATE_FIRE_DYING:
			{
				if(headDirection == CDUnit.HEAD_DIRECTION_RIGHT){
					sprite.transform.localPosition = new Vector3(this.fallSpriteFixX, this.fallSpriteFixY, sprite.transform.localPosition.z);
				}else{
					sprite.transform.localPosition = new Vector3(-this.fallSpriteFixX, this.fallSpriteFixY, sprite.transform.localPosition.z);
				}
			}
				break;
		}
	}

	/// <summary>
	/// Adds sprite placement for the state being entered to the inherited state change, using the
	/// same rules as AjustPosAccordingDirection but keyed on targetState.
	/// </summary>
	public override void EnterState(int targetState)
	{
		base.EnterState(targetState);		

        // Guards the call made in Start before the image sprite has been looked up.
        if (sprite == null)
        {
            return;
        }

		// Only states listed here move the sprite; FIRE_IDLE leaves it where the previous state
		// put it.
		switch(targetState){
			case ACTION_STATE_IDLE:
			case ACTION_STATE_WALKING:
			case ACTION_STATE_DYING:
				{
					sprite.transform.localPosition = new Vector3(0, 0, sprite.transform.localPosition.z);
				}
				break;
			case ACTION_STATE_ATTACK_FLYING:
			case ACTION_STATE_ATTACK_IDLE:
			{
				if(headDirection == CDUnit.HEAD_DIRECTION_RIGHT){
					sprite.transform.localPosition = new Vector3(this.attackSpriteFixX, this.attackSpriteFixY, sprite.transform.localPosition.z);
				}else{
					sprite.transform.localPosition = new Vector3(-this.attackSpriteFixX, this.attackSpriteFixY, sprite.transform.localPosition.z);
				}
			}
				break;
			case ACTION_STATE_FIRE_FALLING:
			case ACTION_STATE_FIRE_DYING:
			{
				if(headDirection == CDUnit.HEAD_DIRECTION_RIGHT){
					sprite.transform.localPosition = new Vector3(this.fallSpriteFixX, this.fallSpriteFixY, sprite.transform.localPosition.z);
				}else{
					sprite.transform.localPosition = new Vector3(-this.fallSpriteFixX, this.fallSpriteFixY, sprite.transform.localPosition.z);
				}
			}
				break;
		}
	}

	/// <summary>
	/// Fills the per-type animation fields and sprite prefix, then passes the type's data row to
	/// InitParams. Start runs it once, so heroType must already be set.
	/// </summary>
	private void InitParamsForHeroType()
	{
		// With an unmatched heroType, _heroData stays null, InitParams is skipped, and the fields
		// keep their defaults.
		_heroData = null;
        switch (heroType)
        {
            case HERO_UNIT_HERO_1:
                this._heroData = this.hero_1_Data;

				spriteNamePrefix = "HeroRed1";
				
				walkSpriteNum = 8;
				walkSpriteFrameSpeed = 12;
				
				attackSpriteNum = 12;
				attackSpriteFrameSpeed = 12;
				attackTriggerFrame = 4;
				
				fallSpriteNum = 9;
				fallSpriteFrameSpeed = 5;
				
				attackSpriteFixX = 0;
				attackSpriteFixY = 0;
				
				fallSpriteFixX = 0;
				fallSpriteFixY = 0;
                break;
            case HERO_UNIT_HERO_2:
                this._heroData = this.hero_2_Data;

				spriteNamePrefix = "HeroRed2";
				
				walkSpriteNum = 8;
				walkSpriteFrameSpeed = 12;
				
				attackSpriteNum = 7;
				attackSpriteFrameSpeed = 12;
				attackTriggerFrame = 4;
				
				fallSpriteNum = 9;
				fallSpriteFrameSpeed = 5;
				
				attackSpriteFixX = 0;
				attackSpriteFixY = 0;
				
				fallSpriteFixX = 0;
				fallSpriteFixY = 0;
                break;
            case HERO_UNIT_HERO_3:
                this._heroData = this.hero_3_Data;

				spriteNamePrefix = "HeroBlue1";
				
				walkSpriteNum = 1;
				walkSpriteFrameSpeed = 8;
				
				attackSpriteNum = 12;
				attackSpriteFrameSpeed = 8;
				attackTriggerFrame = 8;
				
				fallSpriteNum = 9;
				fallSpriteFrameSpeed = 5;
				
				attackSpriteFixX = 6;
				attackSpriteFixY = 0;
				
				fallSpriteFixX = 0;
				fallSpriteFixY = 0;
                break;
            case HERO_UNIT_HERO_4:
                this._heroData = this.hero_4_Data;

				spriteNamePrefix = "HeroBlue2";
				
				walkSpriteNum = 7;
				walkSpriteFrameSpeed = 8;
				
				attackSpriteNum = 11;
				attackSpriteFrameSpeed = 8;
				attackTriggerFrame = 6;
				
				fallSpriteNum = 9;
				fallSpriteFrameSpeed = 5;
				
				attackSpriteFixX = 0;
				attackSpriteFixY = 0;
				
				fallSpriteFixX = 0;
				fallSpriteFixY = 0;
                break;
            case HERO_UNIT_HERO_5:
                this._heroData = this.hero_5_Data;

				spriteNamePrefix = "HeroGreen1";
				
				walkSpriteNum = 6;
				walkSpriteFrameSpeed = 10;
				
				attackSpriteNum = 8;
				attackSpriteFrameSpeed = 10;
				attackTriggerFrame = 6;
				
				fallSpriteNum = 9;
				fallSpriteFrameSpeed = 10;
				
				attackSpriteFixX = 0;
				attackSpriteFixY = -10;
				
				fallSpriteFixX = 0;
				fallSpriteFixY = 0;
                break;
            case HERO_UNIT_HERO_6:
                this._heroData = this.hero_6_Data;

				spriteNamePrefix = "HeroGreen2";
				
				walkSpriteNum = 4;
				walkSpriteFrameSpeed = 12;
				
				attackSpriteNum = 8;
				attackSpriteFrameSpeed = 12;
				attackTriggerFrame = 5;
				
				fallSpriteNum = 9;
				fallSpriteFrameSpeed = 12;
				
				attackSpriteFixX = 0;
				attackSpriteFixY = 0;
				
				fallSpriteFixX = 0;
				fallSpriteFixY = 0;
                break;
            case HERO_UNIT_HERO_7:
                this._heroData = this.hero_7_Data;

				spriteNamePrefix = "HeroWhite1";
				
				walkSpriteNum = 6;
				walkSpriteFrameSpeed = 10;
				
				attackSpriteNum = 7;
				attackSpriteFrameSpeed = 10;
				attackTriggerFrame = 4;
				
				fallSpriteNum = 9;
				fallSpriteFrameSpeed = 10;
				
				attackSpriteFixX = 0;
				attackSpriteFixY = 0;
				
				fallSpriteFixX = 0;
				fallSpriteFixY = 0;
                break;
            case HERO_UNIT_HERO_8:
                this._heroData = this.hero_8_Data;

				spriteNamePrefix = "HeroWhite2";
				
				walkSpriteNum = 7;
				walkSpriteFrameSpeed = 10;
				
				attackSpriteNum = 6;
				attackSpriteFrameSpeed = 10;
				attackTriggerFrame = 3;
				
				fallSpriteNum = 9;
				fallSpriteFrameSpeed = 10;
				
				attackSpriteFixX = 20;
				attackSpriteFixY = -6;
				
				fallSpriteFixX = 0;
				fallSpriteFixY = 0;
                break;
            case HERO_UNIT_HERO_9:
                this._heroData = this.hero_9_Data;

				spriteNamePrefix = "HeroBlack1";
				
				walkSpriteNum = 5;
				walkSpriteFrameSpeed = 10;
				
				attackSpriteNum = 6;
				attackSpriteFrameSpeed = 10;
				attackTriggerFrame = 4;
				
				fallSpriteNum = 9;
				fallSpriteFrameSpeed = 10;
				
				attackSpriteFixX = 0;
				attackSpriteFixY = -22;
				
				fallSpriteFixX = 0;
				fallSpriteFixY = 0;
                break;
            case HERO_UNIT_HERO_10:
                this._heroData = this.hero_10_Data;

				spriteNamePrefix = "HeroBlack2";
				
				walkSpriteNum = 7;
				walkSpriteFrameSpeed = 8;
				
				attackSpriteNum = 10;
				attackSpriteFrameSpeed = 8;
				attackTriggerFrame = 5;
				
				fallSpriteNum = 9;
				fallSpriteFrameSpeed = 5;
				
				attackSpriteFixX = 0;
				attackSpriteFixY = 0;
				
				fallSpriteFixX = 0;
				fallSpriteFixY = 0;
                break;
            case HERO_UNIT_HERO_11:
                this._heroData = this.hero_11_Data;

				spriteNamePrefix = "HeroYellow1";
				
				walkSpriteNum = 7;
				walkSpriteFrameSpeed = 9;
				
				attackSpriteNum = 9;
				attackSpriteFrameSpeed = 9;
				attackTriggerFrame = 6;
				
				fallSpriteNum = 9;
				fallSpriteFrameSpeed = 9;
				
				attackSpriteFixX = -3;
				attackSpriteFixY = 0;
				
				fallSpriteFixX = 0;
				fallSpriteFixY = 0;
                break;
            case HERO_UNIT_HERO_12:
                this._heroData = this.hero_12_Data;

				spriteNamePrefix = "HeroYellow2";
				
				walkSpriteNum = 9;
				walkSpriteFrameSpeed = 10;
				
				attackSpriteNum = 5;
				attackSpriteFrameSpeed = 12;
				attackTriggerFrame = 3;
				
				fallSpriteNum = 9;
				fallSpriteFrameSpeed = 5;
				
				attackSpriteFixX = -3;
				attackSpriteFixY = 0;
				
				fallSpriteFixX = 0;
				fallSpriteFixY = 0;
                break;
        }
		// Hit points 300, no defense, light attack, attack time gap 2, not a flying unit. Attack
		// min and max come from CDPlayerHeroManager for this heroType; the row's float values are
		// truncated to int where InitParams takes int.
		if(_heroData != null){
			this.InitParams(300, DefenseType.DEFENSE_TYPE_NONE, AttackType.ATTACK_TYPE_LIGHT, (int)_heroData[0], (int)_heroData[1], _heroData[2], CDPlayerHeroManager.GetInstance().GetAttackAmountMin(heroType), CDPlayerHeroManager.GetInstance().GetAttackAmountMax(heroType),
				2f, _heroData[3], heroType, false, (int)_heroData[4], (int)_heroData[5], (int)_heroData[6], (int)_heroData[7], (int)_heroData[8], _heroData[9]);
		}
	}

	/// <summary>
	/// Passes the shared combat values to the base class and stores the hero-only ones: heroType,
	/// cubeType and the bullet settings NotifyRightMatch forwards to BattleEngine.
	/// </summary>
	private void InitParams(int _hp, DefenseType _defenseType, AttackType _attackType, int _attackableY, int _attackableWidth, float _speed, int _attackMin, int _attackMax, float _attackTimegap,
		float _attackRange, int _heroType, bool _flyUnitFlag = false, int _cubeType = 1, int bulletx = 10, int bullety = 20, int bulletFrames = 10, int bSpeed = 800, float bulletYo = 0.03f)
	{
		base.InitParams(_hp, _defenseType, _attackType, _attackableY, _attackableWidth, _speed, _attackMin, _attackMax, _attackTimegap, _attackRange, _flyUnitFlag);
		this.heroType = _heroType;
		this.cubeType = _cubeType;

		this.bulletOffsetX = bulletx;
		this.bulletOffsetY = bullety;
		this.totalBulletFrames = bulletFrames;
		this.bulletSpeed = bSpeed;
		this.bulletYFactor = bulletYo;
	}

	/// <summary>
	/// Only affects sprites and stats if called before Start, because InitParamsForHeroType reads
	/// heroType only there.
	/// </summary>
	public void SetHeroType(int type)
    {
        this.heroType = type;
    }

	/// <summary>
	/// Drops the first two entries of ans and keeps the rest as x, y pairs. ans {a, b, 200, 1450,
	/// 100, 100} gives anchors {200, 1450, 100, 100} and two anchors; with an odd count the last
	/// value is ignored.
	/// </summary>
	public void SetAnchors(int[] ans)
	{
		anchors = new int[ans.Length - 2];
		for(int i = 0;  i < ans.Length - 2; i++){
			anchors[i] = ans[i+2];
		}
		nextAnchorIndex = 1;
		// With ans of length 2, totalAnchorNum is 0, so Start and the walking state treat the path
		// as finished.
		totalAnchorNum = anchors.Length / 2;
	}

    /// <summary>
    /// Lets several heroes on the same anchor path stand at different points around each anchor.
    /// </summary>
    public void SetOffsetRadis(int xOffset, int yOffset)
    {
        xOffsetFromAnchor = xOffset;
        yOffsetFromAnchor = yOffset;
    }

	/// <summary>
	/// Both tests use the target's own attackable sizes. A target more than AttackableYOffset away
	/// vertically fails at once; otherwise the straight-line distance must be no more than
	/// AttackableXWidth plus this hero's AttackRange.
	/// </summary>
	public bool CanAttackTarget()
	{
		if(Mathf.Abs(this.transform.localPosition.y - attackTarget.transform.localPosition.y) > attackTarget.AttackableYOffset){
			return false;
		}

		float dist = Vector2.Distance(new Vector2(attackTarget.transform.localPosition.x, attackTarget.transform.localPosition.y), new Vector2(this.transform.localPosition.x, this.transform.localPosition.y));

		if(dist > attackTarget.AttackableXWidth + this.AttackRange){
			return false;
		}

		return true;
	}

	/// <summary>
	/// Sends the hero back to walk its whole path from the first anchor.
	/// </summary>
	public override void LoseTarget()
	{
        Debug.Log("CDPlayerArmyUnit  LoseTarget  enter");
		this.nextAnchorIndex = 1;
		this.EnterState(ACTION_STATE_WALKING);
	}

	/// <summary>
	/// From idle, starts the wind-up. From either attack state, jumps to the trigger frame and
	/// fires. Walking, fire and dying states ignore the call.
	/// </summary>
	public void NotifyRightMatch()
	{
		switch(this.actionState){
			// frameIndex 0 makes ATTACK_IDLE play its wind-up from attack_1.
			case ACTION_STATE_IDLE:
				this.frameIndex = 0;
				this.EnterState(ACTION_STATE_ATTACK_IDLE);
				break;
			case ACTION_STATE_ATTACK_FLYING:
			case ACTION_STATE_ATTACK_IDLE:{
				// For hero 1 this is 36, the first tick of attack_4, so the flying state continues
				// straight from the trigger frame.
				this.frameIndex = (attackTriggerFrame - 1) * attackSpriteFrameSpeed;
				this.EnterState(ACTION_STATE_ATTACK_FLYING);

                //Add Exp!!!
                ExpManager.GetInstance().AddExp(4);

				//Sound is here!
				switch(heroType){
                    // Each hero type plays its own sound id with the same two other arguments; an
                    // unmatched type plays nothing.
                    case HERO_UNIT_HERO_1:
						MusicManager.GetInstance().PlaySE(121, 100, 4);
						break;
					case HERO_UNIT_HERO_2:
						MusicManager.GetInstance().PlaySE(123, 100, 4);
						break;
					case HERO_UNIT_HERO_3:
						MusicManager.GetInstance().PlaySE(125, 100, 4);
						break;
					case HERO_UNIT_HERO_4:
						MusicManager.GetInstance().PlaySE(127, 100, 4);
						break;
					case HERO_UNIT_HERO_5:
						MusicManager.GetInstance().PlaySE(129, 100, 4);
						break;
					case HERO_UNIT_HERO_6:
						MusicManager.GetInstance().PlaySE(131, 100, 4);
						break;
					case HERO_UNIT_HERO_7:
						MusicManager.GetInstance().PlaySE(133, 100, 4);
						break;
					case HERO_UNIT_HERO_8:
						MusicManager.GetInstance().PlaySE(135, 100, 4);
						break;
					case HERO_UNIT_HERO_9:
						MusicManager.GetInstance().PlaySE(137, 100, 4);
						break;
					case HERO_UNIT_HERO_10:
						MusicManager.GetInstance().PlaySE(139, 100, 4);
						break;
					case HERO_UNIT_HERO_11:
						MusicManager.GetInstance().PlaySE(141, 100, 4);
						break;
					case HERO_UNIT_HERO_12:
						MusicManager.GetInstance().PlaySE(143, 100, 4);
						break;
				}

				// Chooses the BattleEngine call by hero type; bullet settings come from
				// InitParams, and GetBulletX and GetBulletY give the facing-adjusted offsets.
				if(heroType == HERO_UNIT_HERO_10){
					BattleEngine.GetInstance().NotifyHeroBulletAroundAnchorPositionFromSky(this, heroType, spriteNamePrefix, totalBulletFrames, bulletOffsetX, bulletOffsetY, bulletSpeed, CDPlayerHeroManager.GetInstance().GetHero10SummonNum());
				}else if(heroType == HERO_UNIT_HERO_6){	//英雄 6 是全体攻击
					BattleEngine.GetInstance().NotifyHeroBulletToAllArmy(this, heroType, spriteNamePrefix, totalBulletFrames, bulletOffsetX, bulletOffsetY, bulletSpeed, bulletYFactor);
				}else if(heroType == HERO_UNIT_HERO_12){	//英雄 12 随机全体大量攻击
					BattleEngine.GetInstance().NotifyHeroBulletToAllArmy(this, heroType, spriteNamePrefix, totalBulletFrames, bulletOffsetX, bulletOffsetY, bulletSpeed, bulletYFactor);
				}else if(heroType == HERO_UNIT_HERO_7){	//英雄 7 视野里面最先的敌人！
					BattleEngine.GetInstance().NotifyHeroBulletToAnchorPositionFromSky(this, heroType, spriteNamePrefix, totalBulletFrames, bulletOffsetX, bulletOffsetY, bulletSpeed);// HierBullet from sky
				}else if(heroType == HERO_UNIT_HERO_8){
					// Hero 8 clears the engine's hero 8 enemy flag before each shot.
					BattleEngine.GetInstance().ClearHero8EnemyFlag();
					BattleEngine.GetInstance().NotifyHeroBulletToAnchorPositionFromLeft(this, heroType, spriteNamePrefix, totalBulletFrames, bulletOffsetX, bulletOffsetY, bulletSpeed);
				}else{	//Others Hero Single Attack Mode!!
					BattleEngine.GetInstance().NotifyHeroBulletToAllEnemy(this, heroType, spriteNamePrefix, totalBulletFrames, bulletOffsetX, bulletOffsetY, bulletSpeed, bulletYFactor);
				}
			}
				break;
		}
	}
	
	/// <summary>
	/// From either attack state, switches to FIRE_IDLE with frameIndex 0, so the wind-up plays in
	/// reverse and the hero goes idle without firing. Other states ignore it.
	/// </summary>
	public void NotifyWrongMatch()
	{
		switch(this.actionState){
			case ACTION_STATE_IDLE:
				break;
			case ACTION_STATE_ATTACK_FLYING:
			case ACTION_STATE_ATTACK_IDLE:
				this.EnterState(ACTION_STATE_FIRE_IDLE);
				this.frameIndex = 0;
				
				break;
		}
	}
	
	/// <summary>
	/// The value set by InitParams from the data row, or 1 if it never ran.
	/// </summary>
	public int GetCubeType()
	{
		return this.cubeType;
	}
	
	/// <summary>
	/// Mirrored with the sprite: hero 1 (bullet X 10) gives 10 facing right and -10 facing left.
	/// </summary>
	public int GetBulletX()
	{
		if(this.headDirection == CDUnit.HEAD_DIRECTION_RIGHT){
			return this.bulletOffsetX;
		}else{
			return -this.bulletOffsetX;
		}
	}
	
	/// <summary>
	/// Unlike X, not mirrored, since flips only rotate the sprite about Y.
	/// </summary>
	public int GetBulletY()
	{
		return bulletOffsetY;
	}
}
