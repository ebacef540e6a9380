using System.Collections.Generic;
using UnityEngine;

public class CBaseScreen : MonoBehaviour
{
	public CGameLogic _GameLogic;

	public virtual void OnResize()
	{
	}

	public virtual void OnBack()
	{
	}

	public virtual void SetColorScheme(CColorScheme scheme)
	{
	}

	// Removes the items of an earlier fill under parent, all but keep, and empties the list.
	protected void Clear<T>(Transform parent, List<T> list, T keep = null) where T : Component
	{
		// From the end, so detaching a child at once leaves the unvisited indices valid.
		for (int i = parent.childCount - 1; i >= 0; i--)
		{
			T item = parent.GetChild(i).GetComponent<T>();
			if (item != null && item != keep)
			{
				Destroy(item.gameObject);
			}
		}
		list.Clear();
	}

	// Fits the camera to the band of the screen from top down to top + height.
	protected void AdjustSizedScrollviewCamera(Camera camera, float top, float height)
	{
		// Screen 960, top 200, height 560: size 280, rect y 1 - 760/960 ≈ 0.21, height ≈ 0.58.
		float screenHeight = _GameLogic._GameScreenTransition;
		camera.orthographicSize = height / 2f;
		camera.rect = new Rect(0f, 1f - (top + height) / screenHeight, 1f, height / screenHeight);
	}

	// Lets the scroll view scroll as far as the list reaches below the camera's band.
	protected void AdjustScrollview(CScrollview scrollview, Camera camera, float length)
	{
		// 12 rows of 100 under size 280: 1200 - 560 = 640; a short list gives 0.
		scrollview._MaxScroll = Mathf.Max(0f, length - 2f * camera.orthographicSize);
	}
}
