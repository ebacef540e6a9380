using UnityEngine;

public class FUIButton : MonoBehaviour
{
	public TextMesh _Label;
	public FUISprite _Sprite;
	public Color _NormalColor;
	public Color _PressColor;
	public GameObject _Target;
	public string _Message;
	public bool _Enabled = true;

	// A tap sends the message to the target, while the button is enabled.
	void OnClick()
	{
		// A null target, as on MenuLargeCollider, makes taps do nothing.
		if (_Enabled && _Target != null)
		{
			_Target.SendMessage(_Message);
		}
	}

	/// <summary>
	/// Sets the normal colour whatever _Enabled is; only OnClick reads _Enabled.
	/// </summary>
	public void UpdateState()
	{
		_Sprite.ChangeColor(_NormalColor);
	}

	public void SetEnabled(bool enabled)
	{
		_Enabled = enabled;
		UpdateState();
	}
}
