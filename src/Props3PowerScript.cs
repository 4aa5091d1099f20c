using UnityEngine;

// Summary: Runs on the props and super power pieces (GameEngine.props3PowerPrefab) that fly to one
// cube each: booster 3 and 4 pieces (named "MagicPower", counted in GameEngine.FlyingPropsNum) and
// the pieces of a super bomb (named "SuperPower"). Like SuperPowerScript: the piece flies to the
// cube, the cube takes the power PowerFlag when it is one (above 0), and the cube is destroyed.
public class Props3PowerScript : MonoBehaviour
{
	//道具到达目标的飞行时间
	private const float TWEEN_TIME = 0.25f;
	
	//目标水果的位置
	public Transform targetTransform;
	
	//目标水果变成的能力类型，0以下不变
	public int PowerFlag;
	
	//目标水果
	public GameCube cubeScript;

	public Props3PowerScript()
	{
	}

	// Use this for initialization
	void Start()
	{
		// The cube may already be gone when the piece starts; the piece then lands where it is.
		Vector3 targetPos = targetTransform != null ? targetTransform.localPosition : base.transform.localPosition;
		iTween.MoveTo(base.gameObject, iTween.Hash(
											"position", targetPos,
											"time", TWEEN_TIME,
											"islocal", true,
											"easetype", iTween.EaseType.linear,
											"onComplete", "MoveTweenCompleteHandle",
											"onCompleteTarget", base.gameObject
										));
	}
	
	//道具飞行到目标点的回调函数
	void MoveTweenCompleteHandle()
	{
		if(this.cubeScript != null)
		{
			if(PowerFlag > 0)
			{
				cubeScript.ChangeToPowerCube(PowerFlag);
			}
			cubeScript.PowerFruitsLiveOneStepFlag = true;
			cubeScript.DestroyMeBySuperPower();
		}
		if(base.gameObject.name == "MagicPower")
		{
			GameEngine.GetInstance().FlyingPropsNum--;
		}
		Destroy(base.gameObject);
	}
}
