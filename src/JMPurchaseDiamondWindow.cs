/*
 * Holds inspector references to the first-purchase item object and the items grid.
 */
using UnityEngine;
public class JMPurchaseDiamondWindow : MonoBehaviour
{
	public UnityEngine.GameObject firstPurchaseItemObj;
	public UIGrid itemsGrid;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
