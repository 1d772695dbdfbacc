// Stands in for the NGUI library: the input controls (UIButtonMessage, UICheckbox, UIInput) and UICamera.
using UnityEngine;

/// <summary>
/// A button: on its trigger it sends functionName to target (its own object when target is null),
/// with the button's object as the argument.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
	/// <summary>The event that sends the message.</summary>
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A checkbox; its checked state is kept.</summary>
public class UICheckbox : MonoBehaviour
{
	[SerializeField] bool m_Checked;

	public bool isChecked { get { return m_Checked; } set { m_Checked = value; } }
}

/// <summary>
/// A text field; its text is kept. Submit sends OnSubmit(text) to its object, as pressing Enter in
/// the field does.
/// </summary>
public class UIInput : MonoBehaviour
{
	[SerializeField] string m_Text = "";
	[SerializeField] string m_DefaultText = "";

	public string text { get { return m_Text; } set { m_Text = value; } }

	public string defaultText { get { return m_DefaultText; } set { m_DefaultText = value; } }

	/// <summary>Ends the input: sends OnSubmit with the text.</summary>
	public void Submit()
	{
		gameObject.SendMessage("OnSubmit", m_Text, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>The event source of one camera: while it is disabled, its camera's widgets take no touches. The camera is the object's Camera.</summary>
public class UICamera : MonoBehaviour
{
}
