using UnityEngine;

// Summary: Runs on the pieces of a row or column power (GameEngine.cubePowerPiecePrefab).
// A piece starts on the power cube's cell and runs along the board, a tile every FRAMES_PER_TILE
// frames, hitting each cell it enters with GameEngine.DestroyCubeByPower; it is removed when it
// leaves the eight-row window. GameEngine counts it through PowerBirth/PowerDestroy.
// Directions: 1 up (row x+1) and 2 down (x-1) for a column, 3 right (column y+1) and 4 left (y-1)
// for a row, as GameEngine turns the pieces 90/270 and 0/180 degrees.
public class CubePowerPieceScript : MonoBehaviour
{
	private const int FRAMES_PER_TILE = 2;
	
	//在闪光时间中生成
	public bool DestroyFlag;
	
	private int _direction;
	private float _tileWidth;
	private float _tileHeight;
	private int _lastRow = -1;
	private int _lastColum = -1;

	// Use this for initialization
	void Start()
	{
		GameEngine engine = GameEngine.GetInstance();
		Vector3 origin = engine.GetCubePosition(0, 0);
		_tileWidth = engine.GetCubePosition(0, 1).x - origin.x;
		_tileHeight = engine.GetCubePosition(1, 0).y - origin.y;
		engine.PowerBirth();
	}
	
	public void SetDirection(int direction)
	{
		_direction = direction;
	}

	// Update is called once per frame
	void Update()
	{
		GameEngine engine = GameEngine.GetInstance();
		int r = (int)Mathf.Floor(base.transform.localPosition.y / _tileHeight);
		int c = (int)Mathf.Floor(base.transform.localPosition.x / _tileWidth);
		if(r < engine.CurrentWindowStartRow || r >= engine.CurrentTopRow || c < 0 || c >= engine.colum)
		{
			engine.PowerDestroy();
			Destroy(base.gameObject);
			return;
		}
		if(r != _lastRow || c != _lastColum)
		{
			_lastRow = r;
			_lastColum = c;
			engine.DestroyCubeByPower(r, c);
		}
		
		float dx = 0;
		float dy = 0;
		switch(_direction)
		{
		case 1:
			dy = _tileHeight / FRAMES_PER_TILE;
			break;
		case 2:
			dy = -_tileHeight / FRAMES_PER_TILE;
			break;
		case 3:
			dx = _tileWidth / FRAMES_PER_TILE;
			break;
		case 4:
			dx = -_tileWidth / FRAMES_PER_TILE;
			break;
		}
		base.transform.localPosition = new Vector3(base.transform.localPosition.x + dx, base.transform.localPosition.y + dy, base.transform.localPosition.z);
	}
}
