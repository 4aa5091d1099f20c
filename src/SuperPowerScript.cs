/*
 * Flies a super power icon to a target spot, squashes it, and then turns the target GameCube into
 * a power cube. The spawner sets TargetPos, PowerFlag and CubeObj before the first frame, because
 * Start reads targetPos. Start runs a move tween and a stretch tween together; the move's
 * completion calls MoveTweenCompleteHandle, which runs a shorter shrink tween whose completion
 * calls ScaleTweenCompleteHandle to apply the power and remove the icon.
 */
using UnityEngine;

// Summary: Runs on game objects for super power items fly.
// This script is used to show effects of getting super power items.
public class SuperPowerScript : MonoBehaviour
{
    //特殊能力道具到达目标的飞行时间
    private const float TWEEN_TIME = 0.15f;
    
    //道具飞行的目标格子X
    private int targetX;
    
    //道具飞行的目标格子Y
    private int targetY;
    
    //目标位置
    private Vector3 targetPos;
    
    //特殊能力图标标识
    private int powerFalg;
    
    //水果或者魔豆接受超能力的精灵对象
    private GameObject cubeObj;
    
    //水果或者魔豆接受超能力的精灵基类
    private GameCube cubeBaseScript;

    public SuperPowerScript()
    {
    }
    
    //道具飞行的目标位置
    public Vector3 TargetPos
    {
        // Read once in Start as a local position; setting it after Start does not redirect the
        // tween.
        get { return this.targetPos; }
        set { this.targetPos = value; }
    }

    //获取或设置特殊能力图标标识
    public int PowerFlag
    {
        get { return this.powerFalg; }
        set { this.powerFalg = value; }
    }

    //获取或设置水果或者魔豆接受超能力的精灵对象
    public GameObject CubeObj
    {
        get { return this.cubeObj; }
        set { this.cubeObj = value; }
    }

    //获取或设置水果或者魔豆接受超能力的精灵基类
    public GameCube CubeBaseScript
    {
        // The completion handler looks up GameCube on CubeObj itself and does not read this
        // property.
        get { return this.cubeBaseScript; }
        set { this.cubeBaseScript = value; }
    }

    // Use this for initialization
    void Start()
    {
        // iTween calls the completion handler by method name on onCompleteTarget, so renaming
        // MoveTweenCompleteHandle breaks the chain. Both tweens last TWEEN_TIME, 0.15 s.
        iTween.MoveTo(base.gameObject, iTween.Hash(
                                            "position", this.targetPos,
                                            "time", TWEEN_TIME,
                                            "islocal", true,
                                            "easetype", iTween.EaseType.linear,
                                            "onComplete", "MoveTweenCompleteHandle",
                                            "onCompleteTarget", base.gameObject
                                        ));
        iTween.ScaleTo(base.gameObject, iTween.Hash(
                                            "scale", new Vector3(100, 40, 1),
                                            "time", TWEEN_TIME,
                                            "islocal", true,
                                            "easetype", iTween.EaseType.linear
                                        ));
    }

    //道具飞行到目标点的回调函数
    void MoveTweenCompleteHandle()
    {
        // Half of TWEEN_TIME, 0.075 s, shrinking to (8, 2, 1) before the power is applied.
        iTween.ScaleTo(base.gameObject, iTween.Hash(
                                            "scale", new Vector3(8, 2, 1),
                                            "time", TWEEN_TIME / 2,
                                            "islocal", true,
                                            "easetype", iTween.EaseType.linear,
                                            "onComplete", "ScaleTweenCompleteHandle",
                                            "onCompleteTarget", base.gameObject
                                        ));
    }
    
    //大小渐变完成后的回调函数
    void ScaleTweenCompleteHandle()
    {
        //Display effects and change the item into power mode.
        if(this.cubeObj != null){
            GameCube cubeScript = this.cubeObj.GetComponent(typeof(GameCube)) as GameCube;
            cubeScript.DisplaySuperPowerLightAnim();
            // Fire, wind and stone flags convert the cube; the defence flag or any other value
            // leaves its type as is, but the cube still gets the light animation, the
            // live-one-step flag and DestroyMeBySuperPower.
            switch(powerFalg)
            {
                case GameConstants.SPEICAL_POWER_FIRE:
                    cubeScript.ChangeToPowerCube(GameConstants.GameCubeType.FIRE);
                    break;
                case GameConstants.SPEICAL_POWER_WIND:
                    cubeScript.ChangeToPowerCube(GameConstants.GameCubeType.WIND);
                    break;
                case GameConstants.SPEICAL_POWER_STONE:
                    cubeScript.ChangeToPowerCube(GameConstants.GameCubeType.STONE);
                    break;
                case GameConstants.SPEICAL_POWER_DEFENCE:
                    break;
            }
            cubeScript.PowerFruitsLiveOneStepFlag = true;
            cubeScript.DestroyMeBySuperPower();
        }
        // The icon is destroyed whether or not CubeObj was set.
        Destroy(base.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
