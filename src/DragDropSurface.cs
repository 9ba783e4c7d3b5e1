/*
 * Marker component holding one flag, rotatePlacedObject, which defaults to false.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Drag and Drop Surface (Example)")]
public class DragDropSurface : MonoBehaviour
{
		public bool rotatePlacedObject = false;
}
