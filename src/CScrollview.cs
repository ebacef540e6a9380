/*
 * Holds only how far the view may scroll; CBaseScreen.AdjustScrollview sets that value.
 */
using UnityEngine;

public class CScrollview : MonoBehaviour
{
	public float _MaxScroll;
}
