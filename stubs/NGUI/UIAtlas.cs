// Stands in for NGUI 2.x UIAtlas: the sprite sheet a UISprite names its sprite in (no art here).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
