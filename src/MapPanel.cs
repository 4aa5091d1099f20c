using UnityEngine;

/// <summary>
/// Drives the scrolling level map. Start collects the Stage1..StageN children under AAATempO,
/// registers the static instance and scrolls to the stage after the highest reached group. GoStage
/// clamps the target, moves the panel to minus the stage's scaled y (bounded by yOffMin and
/// yOffMax) and shifts the clip range to match. UpdateStageVisibility then deactivates stages far
/// from view. The other methods look up a stage object or position by 1-based number and refresh
/// each stage's StageClickScript.
/// </summary>
public class MapPanel : MonoBehaviour
{
    /// <summary>
    /// Static and public, so any script can change it. GoStage caps its target at this value.
    /// </summary>
    public static int STAGE_NUM = 60;
    public static int TOTAL_STAGE_NUM = 180;

    public const int SUB_STAGE_NUM = 3;

    public int stageNum = 60;

    public GameObject bossIconPrefab;

    private static MapPanel _instance;

    private GameObject playerObj;

    private UIPanel mapPanel;

    public GameObject contentWrapperObj;
    
    const float yOffMax = 4064;
    const float yOffMin = 201;  

    const int CLOUD_NUM = 54;
    const int CLOUD_GAP = 360;
    const int VISIBLE_GAP = 1000;
    private GameObject[] stages;

    private UIPanel _dragPannel;

    private GameObject mapMuskObj;
    private UISprite[] muskClouds;
    private int magicMapYOffset;

    public int SubstageNum
    {
        get { return SUB_STAGE_NUM; }
    }

    public int TotalStageNum
    {
        // With the defaults this is 60 * 3 = 180, the same as TOTAL_STAGE_NUM.
        get { return STAGE_NUM * SUB_STAGE_NUM; }
    }

    void Start()
    {
        // stageNum sets the array size and the number of Stage children that must exist; a missing
        // child leaves FindChild with nothing to read gameObject from.
        stages = new GameObject[stageNum];
        _instance = this;

        for (int i = 0; i < stageNum; i++)
        {
            stages[i] = transform.FindChild("AAATempO").FindChild("Stage" + (i + 1).ToString()).gameObject;
        }

        _dragPannel = (UIPanel)GetComponent(typeof(UIPanel));

        playerObj = transform.FindChild("AAATempO").FindChild("Player-Obj").gameObject;

        // HighestStage is divided by 3 in integer arithmetic, plus one; for example, 7 goes to
        // stage 3. This must run after stages and _dragPannel are set.
        GoStage(StageManager.HighestStage / SUB_STAGE_NUM + 1);
        
        mapPanel = (UIPanel)GetComponent(typeof(UIPanel));

        magicMapYOffset = 0;
        // Resets the wrapper's offset after GoStage, which reads only the wrapper's scale, not its
        // position.
        contentWrapperObj.       transform.localPosition = new Vector3(0, magicMapYOffset, 0);
    }

    void Update()
    {

    }

    public void UpdateStageVisibility()
    {
        for (int i = 0; i < stageNum; i++)
        {
            // Stage y plus the panel's y is the stage's distance from the panel origin; beyond
            // 1000 units in either direction the stage is deactivated.
            if (Mathf.Abs(stages[i].transform.localPosition.y+transform.localPosition.y) >VISIBLE_GAP)
            {
                stages[i].gameObject.SetActive(false);
            }
            else
            {
                stages[i].gameObject.SetActive(true);
            }
        }
    }

    public static MapPanel GetInstance()
    {
        return _instance;
    }

    public GameObject GetStageObject(int targetStage)
    {
        // Out-of-range numbers fall back to stage 1 and log a line instead of throwing.
        if (targetStage < 1 || targetStage > stageNum)
        {
            Debug.Log("MapPanel   GetStageObject  000");
            return stages[0];
        }

        return stages[targetStage-1];
    }

    public Vector3 GetStagePosition(int targetStage)
    {
        if (targetStage < 1 || targetStage > stageNum)
        {
            Debug.Log("MapPanel   GetStagePosition  000");
            return new Vector3(0, 0, 0);
        }

        return stages[targetStage - 1].transform.localPosition;
    }

    public void GoStage(int targetStage)
    {
        // Targets above STAGE_NUM are capped to the last stage. Zero or negative targets return
        // without moving.
        if (targetStage > STAGE_NUM)
        {
            targetStage = STAGE_NUM;
        }

        if (targetStage < 1 || targetStage > stageNum)
        {
            return;
        }

        if (!stages[targetStage - 1].gameObject.active)
        {
            stages[targetStage - 1].gameObject.active = true;
        }

        // Stage y is scaled by the wrapper and then clamped. With scale 1, a stage at y 100 gives
        // 201 and one at 5000 gives 4064.
        float y = stages[targetStage - 1].transform.localPosition.y * contentWrapperObj.transform.localScale.y;
        if (y < yOffMin)
        {
            y = yOffMin;
        }

        if (y > yOffMax)
        {
            y = yOffMax;
        }

        Debug.Log("MapPanel GoStage  targetStage=" + targetStage + "  y=" + y);

        // The panel moves down by y while the clip centre moves up by y, so the clipped window
        // stays at the same screen place as the content scrolls.
        transform.localPosition = new Vector3(transform.localPosition.x, -y, transform.localPosition.z);
        _dragPannel.clipRange = new Vector4(_dragPannel.clipRange.x, y, _dragPannel.clipRange.z, _dragPannel.clipRange.w);

        UpdateStageVisibility();
    }

    public void UpdateAllStageStatus()
    {
        // Runs from 0 to STAGE_NUM inclusive. UpdateStageStatus ignores numbers outside
        // 1..stageNum, so 0 is skipped.
        for (int i = 0; i <= STAGE_NUM; i++)
        {
            UpdateStageStatus(i);
        }
    }

    public void UpdateStageStatus(int stage)
    {
        if (stage < 1 || stage > stageNum)
        {
            return;
        }

        // Every stage object must carry a StageClickScript.
        StageClickScript script = (StageClickScript)stages[stage - 1].GetComponent(typeof(StageClickScript));
        script.UpdateStatus();
    }
}
