/*
 * Start stores this object statically so that PlayMenuClick can play its sound; PlayMenuClick
 * needs Start to have run first.
 */
using UnityEngine;

public class CAudioManager : MonoBehaviour
{
	public AudioSource _MenuClick;

	private static CAudioManager instance;

	void Start()
	{
		instance = this;
	}

	public static void PlayMenuClick()
	{
		instance._MenuClick.Play();
	}
}
