using UnityEngine;

public class FUICheckBox : MonoBehaviour
{
	public bool _Checked;
	public FUISprite _CheckSprite;

	void OnClick()
	{
		SetChecked(!_Checked, true);
	}

	// With notify, the screen above is told (OnSelect).
	public void SetChecked(bool isChecked, bool notify)
	{
		_Checked = isChecked;
		_CheckSprite.gameObject.SetActive(isChecked);
		if (notify)
		{
			gameObject.SendMessageUpwards("OnSelect", isChecked);
		}
	}
}
