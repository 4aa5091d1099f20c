/*
 * Moves an attack bullet across the UI in straight steps, then shrinks it, spawns a type-specific
 * impact effect and destroys it. A spawner such as AttackEffect calls SetStartPosition and
 * SetAttackData right after instantiating the prefab. Update then runs two phases keyed on
 * _moving: a flight phase that adds a fixed per-frame step worked out from FRAME_COUNT, and a
 * linger phase that counts FRAME_COUNT_LAG frames while scaling the child sprite down. At the end
 * of the linger phase, InvokeAttackEffect places the impact by _type and the bullet object is
 * removed.
 */
using UnityEngine;

// Summary: Runs on game objects for attack bulets fly.
public class BuletScript : MonoBehaviour
{
    // Frame count that the effect should last.
    private const int FRAME_COUNT = 15;
    
    // Frame count that the effect should last.
    private const int FRAME_COUNT_LAG = 20;
    
	//标识是否正在运动中。
	private bool _moving = false;
	
	//动态计算后的X方向每帧的速度
    private float _speedX;
    
	//动态计算后的Y方向每帧的速度
    private float _speedY;
	
	//延迟帧
	private int frameLag;
    
    //动态计算后的目标位置X
    private float endX;
    
    //动态计算后的目标位置Y
    private float endY;
    
    //如果子弹是攻击，标识攻击伤害
    private int _damage = 0;
	
	//如果子弹是攻击，标识攻击的目标
    private int _damageIndex = 0;
    //标识是否采用AI模式，AI模式下怪物攻击。
    private bool _aiFlag = false;
    
    //标识子弹的类型
    private int _type;
    
    private UISprite buletSprite;
    /// <summary>
    /// Scale of the child sprite, captured in Start; SetStartPosition puts it back when a bullet
    /// that already found its sprite is restarted.
    /// </summary>
    private Vector3 buletSpriteOrigScale;
    
    public BuletScript()
    {
    }

    // Use this for initialization
    void Start()
    {
		this.frameLag = 0;
        
        // The child named BuletSprite is optional; without it the linger phase only counts frames
        // and nothing shrinks.
        Transform bulet = base.transform.FindChild("BuletSprite");
        if(bulet != null){
            buletSprite = bulet.gameObject.GetComponent(typeof(UISprite)) as UISprite;
            buletSpriteOrigScale = buletSprite.transform.localScale;
        }
    }

    // Update is called once per frame，统一使用下标0
    void Update()
    {
        // Flight ends once the bullet is within one step of the target on both axes, so it stops
        // up to one step short rather than snapping onto the end point. When start and end Y are
        // equal, _speedY is 0 and the Y test holds from the start because Y never changes.
        if (_moving == true)
        {
            //如果与目标点距离最小
            if (Mathf.Abs(endX - base.transform.localPosition.x) <= Mathf.Abs(this._speedX)
                && Mathf.Abs(endY - base.transform.localPosition.y) <= Mathf.Abs(this._speedY))
            {
                this._moving = false;
            }
            else
            {
                // 根据分量信息调整水果的位置
                base.transform.localPosition = new Vector3(base.transform.localPosition.x + this._speedX, base.transform.localPosition.y + this._speedY, -1.5f);
            }
        }
		else
		{
			this.frameLag++;
			
			if(this.buletSprite != null){
			    // Each linger frame multiplies the sprite scale by 0.9; over the 21 frames before
			    // removal it shrinks to about 0.9^21 ≈ 0.11 of its size.
			    this.buletSprite.transform.localScale = new Vector3(
			        this.buletSprite.transform.localScale.x * 0.9f, 
			        this.buletSprite.transform.localScale.y * 0.9f, 
			        this.buletSprite.transform.localScale.z);
			}

			// frameLag starts at 0 and is tested after the increment, so removal happens on the
			// 21st frame after the flight stops.
			if(this.frameLag > FRAME_COUNT_LAG)
			{
			    //invoke effect at cube target.
			    this.InvokeAttackEffect();

              Destroy(base.gameObject);
			}
		}
    }

    /// <summary>
    /// Invokes the attack effect.
    /// </summary>
    public void InvokeAttackEffect()
    {
        GameObject effect = null;

        // With magic effects switched off in settings no impact object is made; Update still
        // destroys the bullet.
        if(!SettingManager.GetInstance().IsMagicEffectEnable()){
            return;
        }
        
        // Each impact is its own scene object placed at the bullet's world position with a
        // per-type vertical offset and z of -0.26, so it outlives the bullet. Types 3 and 4 spawn
        // nothing.
        switch (_type)
        {
            case 1:
	            effect = Instantiate(GameEngine.GetInstance().fireAttackEffectPrefab) as GameObject;
                effect.transform.position = new Vector3(base.transform.position.x, 
                    base.transform.position.y - 0.18f, -0.26f);
                break;
            case 2:
	            effect = Instantiate(GameEngine.GetInstance().waterAttackEffectPrefab) as GameObject;
                effect.transform.position = new Vector3(base.transform.position.x, 
                    base.transform.position.y, -0.26f);
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
	            effect = Instantiate(GameEngine.GetInstance().stoneAttackEffectPrefab) as GameObject;
                effect.transform.position = new Vector3(base.transform.position.x, 
                    base.transform.position.y + 0.25f, -0.26f);
                break;
            case 6:
	            effect = Instantiate(GameEngine.GetInstance().blackAttackEffectPrefab) as GameObject;
                effect.transform.position = new Vector3(base.transform.position.x, 
                    base.transform.position.y, -0.26f);
                break;
            case 7:
	            effect = Instantiate(GameEngine.GetInstance().lightAttackEffectPrefab) as GameObject;
                effect.transform.position = new Vector3(base.transform.position.x, 
                    base.transform.position.y - 0.24f, -0.26f);
                break;
        }
        if (effect == null)
        {
            return;
        }
    }
    
    /// <summary>
    /// Sets the start position.
    /// Be magic...
    /// </summary>
    /// <param name='startx'>
    /// Startx.
    /// </param>
    /// <param name='starty'>
    /// Starty.
    /// </param>
    /// <param name='endx'>
    /// Endx.
    /// </param>
    /// <param name='endy'>
    /// Endy.
    /// </param>
    /// <param name='index'>
    /// Index.
    /// </param>
    public void SetStartPosition(float startx, float starty, float endx, float endy, int index)
    {
        // Display at start.
        this._moving = true;
        base.transform.localPosition = new Vector3(startx, starty, -1.5f);
        
        // When called straight after Instantiate, Start has not run yet, so buletSprite is still
        // null and this reset is skipped; Start then records the scale.
        if(this.buletSprite != null){
            this.buletSprite.transform.localScale = buletSpriteOrigScale;
        }
        
        // Step per frame, so the flight takes about FRAME_COUNT frames. Example from AttackEffect
        // with magic true: x runs from -435 to 380, step 815 / 15 ≈ 54.3; with fromIndex 0 and
        // toIndex 2, y runs from 200 to 20, step -12.
        this._speedX = (endx - startx) / FRAME_COUNT;
        this._speedY = (endy - starty) / FRAME_COUNT;
        this.endX = endx;
        this.endY = endy;
        
        this._damageIndex = index;
    }

    public void SetAttackData(int damage, bool ai, int type)
    {
        _damage = damage;
        _aiFlag = ai;
        _type = type;
    }
}
