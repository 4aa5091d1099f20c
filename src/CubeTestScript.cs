using UnityEngine;

// Summary: Runs on the debug marks of the board cells (GameEngine.cubeTestPrefab, only when
// GameEngine.testCube is set): its label shows the cell's coordinates "x,y".
public class CubeTestScript : MonoBehaviour
{
	public void SetCoordinates(int x, int y)
	{
		UILabel label = GetComponent(typeof(UILabel)) as UILabel;
		if(label != null)
		{
			label.text = x + "," + y;
		}
	}
}
