using UnityEngine;

// Summary: Marks a score bullet; CubeBuletScript flies it and removes it.
public class ScoreBulet : MonoBehaviour
{
}
