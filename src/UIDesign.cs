using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The UI design values. Screen layouts come from the data file Resources/UIDesign: per screen,
/// per element name, x and y as fractions of the 2D camera's view.
/// </summary>
public class UIDesign
{
	public Color m_ShadowColor = new Color(0f, 0f, 0f, 0.5f);
	public Vector2 m_ShadowOffset = new Vector2(0.02f, -0.02f);

	private Dictionary<string, object> m_screensDesign = new Dictionary<string, object>();

	static UIDesign s_sharedInstance = null;

	public static UIDesign SharedInstance()
	{
		if (s_sharedInstance == null)
		{
			s_sharedInstance = new UIDesign();
			XmlParser.SharedInstance().loadFromResourceFolder("UIDesign", ref s_sharedInstance.m_screensDesign);
		}
		return s_sharedInstance;
	}

	// Elements the design does not list for the screen stay where they are.
	public void setUIElementsProperties(string screenName, UIElement[] elements, Camera camera)
	{
		object screenDesign;
		if (!m_screensDesign.TryGetValue(screenName, out screenDesign))
		{
			return;
		}

		foreach (UIElement element in elements)
		{
			object place;
			if (!(screenDesign as Dictionary<string, object>).TryGetValue(element.gameObject.name, out place))
			{
				continue;
			}
			Dictionary<string, object> xy = place as Dictionary<string, object>;
			float height = camera.orthographicSize * 2f;
			Vector3 pos = camera.transform.position;
			pos.x += (Convert.ToSingle(xy["x"]) - 0.5f) * height * camera.aspect;
			pos.y += (Convert.ToSingle(xy["y"]) - 0.5f) * height;
			pos.z = element.transform.position.z;
			element.setPosition(pos);
		}
	}
}
