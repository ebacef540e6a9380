/*
 * Only stores a color; ChangeColor sets it, and nothing is drawn.
 */
using UnityEngine;

public class FUISprite : MonoBehaviour
{
	public Color _Color;

	public void ChangeColor(Color color)
	{
		_Color = color;
	}
}
