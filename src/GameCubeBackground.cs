/*
 * Handles presses on background grid cells while hammer mode is on. The first press on a cell
 * moves the hammer marker there and stores that cell. A second press on the same cell destroys its
 * cube, spends one boost and turns hammer mode off.
 */
using UnityEngine;

public class GameCubeBackground : MonoBehaviour
{
	private int _xCo;
	private int _yCo;

	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public GameCubeBackground ()
	{
	}

	void OnPress (bool press)
	{
		// Each cell is 80 units, and the row index comes from local y while the column comes from
		// local x; for example, a local y of 240 gives _xCo 3.
		_xCo = (int)(transform.localPosition.y / 80f);
		_yCo = (int)(transform.localPosition.x / 80f);

		//背景ブロック
		if (StageManager.GetInstance().BackgroundBlockWall(_xCo,_yCo)) {
			return;	// ●は壊せない
		}

		// ハンマーモードの場合は、置く
		if (GameEngine.GetInstance ().ChuiMode) {
			if (press) {
			//チュイがすでにあるかどうかを判断
			if( GameEngine.GetInstance().ChuiX == _xCo && GameEngine.GetInstance().ChuiY ==_yCo ){
				//ハンマーで壊す処理
				DestroyByChui();
				GameEngine.GetInstance().ChuiMode = false;
			}else{
				// Adding 40, half a cell, to each axis offsets the marker from the cell's
				// position.
				ChuiScript.GetInstance().transform.localPosition = new Vector3(transform.localPosition.x+40f,transform.localPosition.y+40f,-2);
			
                GameEngine.GetInstance ().ChuiX = _xCo;
                GameEngine.GetInstance ().ChuiY = _yCo;
				}

			}
			return;  // 壊すのではなく、置くのみ
		} 
	}

	void DestroyByChui (){
	
		MusicManager.GetInstance().PlaySE(3, 100, 1);	// 壊れる音

		GameObject cube = GameEngine.GetInstance().GetCubeObj(_xCo, _yCo);
		GameEngine.GetInstance().NotifyCubeDestroyed (_xCo, _yCo, cube, _xCo, _yCo, true);
		Destroy(cube);
		GameBottomBannerView.GetInstance().UseBoost(1);

	}
}
