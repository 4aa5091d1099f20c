/*
 * Animates a score bullet: it first drifts upward, then eases toward the fixed local point (-275,
 * 431) while spinning, and after FLY_FRAMES frames plays a sound and destroys itself.
 */
using UnityEngine;

// Summary: Runs on game objects for score bulets fly.
public class CubeBuletScript : MonoBehaviour
{
    //子弹飞行的循环帧数
    private const int FLY_FRAMES = 100;
    
    //循环帧数
    private int _frames;
	private int WAIT_FRAMES = 30;
    
    //子弹的飞行目标点
    private float _targetX;
    private float _targetY;
    private Vector3 _targetPos;
    private float _speedFacter;
    
    private int _aiIndex;

    public CubeBuletScript()
    {
    }

    // Use this for initialization
    void Start()
    {
        _frames = 0;
        this._targetY = 431;
        this._targetX = -275;
		
		// Random.Range with ints excludes the maximum, so the upward drift lasts 10 to 19 frames
		// at 2 units per frame.
		WAIT_FRAMES = UnityEngine.Random.Range(10, 20);
        _targetPos = new Vector3(_targetX, _targetY, base.transform.localPosition.z);
    }

    // Update is called once per frame
    void Update()
    {
        _frames++;
        //等待阶段
        if (_frames < WAIT_FRAMES)
        {
            base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y + 2, base.transform.localPosition.z);
        }
        else if (_frames < FLY_FRAMES)
        {
            // Each frame covers a growing share of the remaining distance: 0.01 on the first
            // flight frame, reaching 0.85 on frame 99 when WAIT_FRAMES is 15.
            this._speedFacter += 0.01f;
            float deltaX = (this._targetPos.x - base.transform.localPosition.x) * this._speedFacter;
            float deltaY = (this._targetPos.y - base.transform.localPosition.y) * this._speedFacter;

            base.transform.localPosition = new Vector3(
                base.transform.localPosition.x + deltaX,
                base.transform.localPosition.y + deltaY,
                base.transform.localPosition.z);

			if(_frames > WAIT_FRAMES + 10)
			{
				// Spinning begins once more than 10 flight frames have passed, turning 26 degrees
				// per frame around Y.
				base.transform.Rotate(new Vector3(0, 1 , 0), 26);
			}

        }
        else
        {
            ScoreBulet script = this.GetComponent(typeof(ScoreBulet)) as ScoreBulet;
            
            MusicManager.GetInstance().PlaySE(18, FLY_FRAMES, 2);
            
            Destroy(base.gameObject);
        }
    }
}
