/*
 * When enabled, sets this object's Text to the XmlLocalization value keyed by the enum's integer.
 * Only VERSION is handled; any other type leaves the text as it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextManager : MonoBehaviour
{
	[SerializeField]
	private TEXT_TYPE _type;

	private void OnEnable()
	{
		Text component = GetComponent<Text>();
		if (component != null)
		{
			switch (_type)
			{
			case TEXT_TYPE.VERSION:
				component.text = XmlLocalization.GetValue((int)_type);
				break;
			}
		}
	}
}
