// Stands in for NGUI 2.x UIDraggablePanel: a UIPanel's contents dragged by touch (no member is used).
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
}
