// Stands in for NGUI 2.x UITexture: a widget drawing a material's texture.
using UnityEngine;

public class UITexture : UIWidget
{
	public Material material;
}
