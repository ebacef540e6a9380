using UnityEngine;

public class FUIEditorGrid : MonoBehaviour
{
	public float _CellHeight = 100f;

	// Lays the active children out downwards in their order; hidden ones take no place.
	public void Layout()
	{
		// Active, hidden, active children land at y 0 and -100; x and z stay.
		float y = 0f;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				child.localPosition = child.localPosition.WithY(y);
				y -= _CellHeight;
			}
		}
	}
}
