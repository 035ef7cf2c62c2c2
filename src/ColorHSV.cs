/*
 * Stores a color as hue in degrees plus saturation, value and alpha, converting from a Unity Color
 * in the constructor and back in ToColor. The public Color Lerp runs both conversions around a
 * component-wise blend in HSV space.
 */
using UnityEngine;

[System.Serializable] // Mark to be serialized by Unity
/// <summary>
/// A color object that caches HSV (Hue, Saturation, Value) properties as well as RGB+A (Red, Green, Blue + Alpha)
/// properties, and converts between the two (almost) seamlessly.
/// </summary>
public class ColorHSV 
{
	// Internal color
	public float h; // hue [0,360]
	public float s; // saturation [0,1]
	public float v; // value [0,1]
	public float a; // alpha [0,1]

	// Constructor from HSV triplet
	public ColorHSV(float h, float s, float v)
	{
		this.h = Mathf.Clamp(h, 0, 360);
		this.s = s;
		this.v = v;
		this.a = 1;
	}
	
	public ColorHSV(float h, float s, float v, float a)
	{
		this.h = Mathf.Clamp(h, 0, 360);
		this.s = s;
		this.v = v;
		this.a = a;
	}

	// Constructor from a Unity color
	public ColorHSV(Color color) {
		float minComponent = Mathf.Min(Mathf.Min(color.r, color.g), color.b);
		float maxComponent = Mathf.Max(Mathf.Max(color.r, color.g), color.b);
		
		float diff = maxComponent - minComponent;
		
		a = color.a;
		v = maxComponent;
		
		// Black and any grey set hue to -1 and saturation to 0; ToColor then takes its s == 0 path
		// and ignores hue.
		if (maxComponent > 0)
			s = diff / maxComponent ;
		else {
			s = 0;
			h = -1;
			return;
		}	
			
		if (minComponent == maxComponent) {
			v = maxComponent;
			s = 0;
			h = -1;
			return;
		}
		else
		{
			// Hue comes from whichever channel is largest: for (1, 0, 0.5) red leads, giving (0 -
			// 0.5) / 1 = -0.5, times 60 = -30, wrapped to 330.
			if (color.r == maxComponent)
				h = (color.g - color.b) / diff;
			else if (color.g == maxComponent)
				h = 2.0f + (color.b - color.r) / diff;
			else
				h = 4.0f + (color.r - color.g) / diff;
			
			h *= 60.0f;
			
			if (h < 0.0)
				h += 360;
		}
	}

	// Convert back to a Unity color
	public Color ToColor()
	{
		if (this.s == 0) 
			return new Color(this.v, this.v, this.v, this.a);
		else
		{
			float hTemp;
			float fractionalSector;
			int sectorNumber;
			float sectorPos;
			float p, q, t;
						
			// Each 60 degree sector picks which channel gets v, p, q or t: 330 gives sector 5 (the
			// default case) with fraction 0.5, so at s = v = 1 the result is (1, 0, 0.5) again.
			hTemp = (this.h % 360) * (1/60f);
			sectorNumber = (int)Mathf.Floor(hTemp);
			fractionalSector = hTemp - sectorNumber;
			
			p = this.v * (1.0f - this.s );				
			q = this.v * ( 1.0f - s * fractionalSector);
			t = this.v * ( 1.0f - s * ( 1.0f - fractionalSector ));
			
			Color col = new Color(0, 0, 0, this.a);
			switch (sectorNumber) {
			case 0:
				col.r = this.v;
				col.g = t;
				col.b = p;
				break;
			case 1:
				col.r = q;
				col.g = this.v;
				col.b = p;
				break;
			case 2:
				col.r = p;
				col.g = this.v;
				col.b = t;
				break;
			case 3:
				col.r = p;
				col.g = q;
				col.b = this.v;
				break;
			case 4:
				col.r = t;
				col.g = p;
				col.b = this.v;
				break;
			default:
				col.r = this.v;
				col.g = p;
				col.b = q;
				break;
			}
			
			return col;
		}
	}
	
	public override string ToString()
	{
		return string.Format("h: {0:0.00}, s: {1:0.00}, v: {2:0.00}, a: {3:0.00}", h, s, v, a);
	}
	
	/// <summary>
	/// Hue is blended as a plain number, so going from 350 to 10 passes through 180 rather than
	/// wrapping through 0.
	/// </summary>
	private static ColorHSV Lerp(ColorHSV color1, ColorHSV color2, float t)
	{
		return new ColorHSV(
			Mathf.Lerp(color1.h, color2.h, t),
			Mathf.Lerp(color1.s, color2.s, t),
			Mathf.Lerp(color1.v, color2.v, t),
			Mathf.Lerp(color1.a, color2.a, t)
			);
	}
	
	public static Color Lerp(Color color1, Color color2, float t)
	{
		return Lerp(new ColorHSV(color1), new ColorHSV(color2), t).ToColor();
	}
}
