using UnityEngine;

// Shows attack effets.
public class AttackEffect : MonoBehaviour
{

    // Effect types.
    // Attack effects.
    public GameObject attackEffectFirePrefab;
    public GameObject attackEffectWaterPrefab;
    public GameObject attackEffectMetalPrefab;
    public GameObject attackEffectStonePrefab;
    public GameObject attackEffectWoodPrefab;
    public GameObject attackEffectBlackPrefab;
    public GameObject attackEffectLightPrefab;

    private static AttackEffect _instance;
    
    public AttackEffect()
    {
    }
	
	// Use this for initialization
	void Start ()
	{
	    _instance = this;
	}

	public static AttackEffect GetInstance()
	{
	    return _instance;
	}

    /// <summary>
    /// Shows the attacking effet with all params.
    /// </summary>
    /// <param name='fromIndex'>
    /// From index.
    /// </param>
    /// <param name='toIndex'>
    /// To index.
    /// </param>
    /// <param name='type'>
    /// Type.
    /// </param>
    /// <param name='magic'>
    /// Magic.
    /// </param>
    /// <param name='damageAmt'>
    /// Damage amt.
    /// </param>
    private void InvokeAttackingEffectExt(int fromIndex, int toIndex, int type, bool magic, int damageAmt)
    {
        int startX;
        int startY;
        int endX;
        int endY;
        
        // Magic shots fly from x -435 to x 380 and the others fly back the other way. Each row
        // index moves y down by 90 from 200, so index 2 gives y 20.
        if(magic){
            startX = -435;
            startY = 200 - fromIndex * 90;
            
            endX = 380;
            endY = 200 - toIndex * 90;
        }else{
            startX = 380;
            startY = 200 - fromIndex * 90;

            endX = -435;
            endY = 200 - toIndex * 90;
        }
        
        GameObject effect = null;
        switch (type)
        {
            case 1:
	            effect = Instantiate(attackEffectFirePrefab) as GameObject;
                break;
            case 2:
	            effect = Instantiate(attackEffectWaterPrefab) as GameObject;
                break;
            case 3:
	            effect = Instantiate(attackEffectMetalPrefab) as GameObject;
                break;
            // Type 4 uses the wood prefab.
            case 4:
	            effect = Instantiate(attackEffectWoodPrefab) as GameObject;
                break;
            case 5:
	            effect = Instantiate(attackEffectStonePrefab) as GameObject;
                break;
            case 6:
	            effect = Instantiate(attackEffectBlackPrefab) as GameObject;
                break;
            case 7:
	            effect = Instantiate(attackEffectLightPrefab) as GameObject;
                break;
        }
        // An unknown type leaves effect null, and the method returns with no projectile.
        if (effect == null)
        {
            return;
        }
        
        // The projectile is parented to the UI camera and its scale is reset to 1, so the
        // pixel-like start and end values work as local coordinates.
        effect.transform.parent = UIManager.GetInstance().GetCamera().transform;
        effect.transform.localScale = new Vector3(1, 1, 1);

        BuletScript script = effect.GetComponent(typeof(BuletScript)) as BuletScript;
        // SetStartPosition runs right after Instantiate, before the projectile's Start, so Start
        // can still overwrite frameLag and the sprite scale reference.
        script.SetStartPosition(startX, startY, endX, endY, toIndex);
        script.SetAttackData(damageAmt, magic, type);
    }
    
    /// <summary>
    /// Shows the attack effect.
    /// </summary>
    /// <param name='fromIndex'>
    /// From index.
    /// </param>
    /// <param name='toIndex'>
    /// To index.
    /// </param>
    /// <param name='type'>
    /// Type.
    /// </param>
    /// <param name='damageValue'>
    /// Damage value.
    /// </param>
    public void InvokeAttackingEffect(int fromIndex, int toIndex, int type, int damageValue)
    {
        InvokeAttackingEffectExt(fromIndex, toIndex, type, true, damageValue);
    }
    
    /// <summary>
    /// Invokes the be attacking effect.
    /// </summary>
    /// <param name='fromIndex'>
    /// From index.
    /// </param>
    /// <param name='toIndex'>
    /// To index.
    /// </param>
    /// <param name='type'>
    /// Type.
    /// </param>
    /// <param name='damageValue'>
    /// Damage value.
    /// </param>
    public void InvokeBeAttackingEffect(int fromIndex, int toIndex, int type, int damageValue)
    {
        InvokeAttackingEffectExt(fromIndex, toIndex, type, false, damageValue);
    }
    
    /// <summary>
    /// Invokes the attack effect.
    /// </summary>
    /// <param name='index'>
    /// Index.
    /// </param>
    /// <param name='type'>
    /// Type.
    /// </param>
    public void InvokeAttackEffect(int index, int type)
    {
    }
    
	/// <summary>
	/// Invokes the be attack effect.
	/// </summary>
	/// <param name='index'>
	/// Index.
	/// </param>
	/// <param name='type'>
	/// Type.
	/// </param>
    public void InvokeBeAttackEffect(int index, int type)
    {
    }
}
