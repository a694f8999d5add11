/*
 * Static helpers for wrapping numbers into a range, shortening large numbers with B/M/K suffixes,
 * adding thousands commas, loading an image file into a UI Image, and easing curves. The suffix
 * formatters scan a table from the largest threshold down and use the first entry the number
 * reaches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Utils : MonoBehaviour {

	/// <summary>
	/// A threshold, the divisor applied once it is reached, and a suffix; the two-argument
	/// constructor uses the threshold as its own divisor.
	/// </summary>
	struct NumberUnit
	{
		public long _number;
		public long _divideNumber;
		public string _unit;

		public NumberUnit(long number, string unit)
		{
			_number = number;
			_divideNumber = _number;
			_unit = unit;
		}

		public NumberUnit(long number, long divideNumber, string unit)
		{
			_number = number;
			_divideNumber = divideNumber;
			_unit = unit;
		}
	}

	/// <summary>
	/// Wraps num into [min, max) by whole periods, so min 0 and max 360 turn 370 into 10 and -30
	/// into 330.
	/// </summary>
	public static float CLAMP_NUM(float min, float max, float num) {
		while (num >= max)
			num -= max-min;

		while (num < min)
			num += max-min;

		return num;
	}

	public static string getNumberUnit(long number) 
	{
		string retVal = null;

		List<NumberUnit> numUnit = new List<NumberUnit>();
		numUnit.Add (new NumberUnit (1000000000, "B"));
		numUnit.Add (new NumberUnit (1000000, "M"));
		numUnit.Add (new NumberUnit (1000, "K"));
		// The zero entry catches any non-negative number below 1000 without a suffix.
		numUnit.Add (new NumberUnit (0, string.Empty));

		for (int i = 0; i < numUnit.Count; i++) 
		{
			if (number >= numUnit [i]._number) 
			{
				float num = 0;
				if (numUnit [i]._number > 0)
					num = (float)number / numUnit [i]._divideNumber;
				else
					num = number;

				// Shows up to two decimals, so 1500000 gives "1.5M" and 999 gives "999".
				retVal = string.Format ("{0:0.##}{1}", num, numUnit [i]._unit);
				break;
			}
		}

		// Negative numbers match no entry and fall through to plain digits.
		if (string.IsNullOrEmpty (retVal))
			retVal = number.ToString ();

		return retVal;
	}

	public static string getLongNumberUnit(long number) 
	{
		string retVal = string.Empty;

		List<NumberUnit> numUnit = new List<NumberUnit>();
		// Each threshold is 100 times its divisor, so a suffix appears only once the scaled value
		// is at least 100. For example, 250000000000 becomes "250,000M".
		numUnit.Add (new NumberUnit (100000000000000, 1000000000, "B"));
		numUnit.Add (new NumberUnit (100000000000, 1000000, "M"));
		numUnit.Add (new NumberUnit (1000000000, 1000, "K"));
		numUnit.Add (new NumberUnit (0, string.Empty));

		for (int i = 0; i < numUnit.Count; i++) 
		{
			if (number >= numUnit [i]._number) 
			{
				long num = 0;
				if (numUnit [i]._number > 0)
					num = number / numUnit [i]._divideNumber;
				else
					num = number;

				// Integer division drops the remainder; a negative number matches no entry and
				// yields an empty string.
				retVal = string.Format ("{0}{1}", getCommaNum( num ), numUnit [i]._unit);
				break;
			}
		}

		return retVal;
	}

	public static string getCommaNum(long number) 
	{
		string retVal = number.ToString();

		int count = 0;
		// Walks from the end toward the front, inserting a comma before every third digit. The
		// sign position is never passed, so 1234567 gives "1,234,567" and -123 gives "-123".
		for (int i = retVal.Length; i > (number < 0 ? 1 : 0); i--) {
			if( count > 0 && count % 3 == 0)
				retVal = retVal.Insert (i, ",");
			count++;
		}
		return retVal;
	}

	public static bool loadTextureFromFile (ref Image image, string path) 
	{
		Texture2D texture = null;
		if (System.IO.File.Exists(path)) 
		{
			byte[] readByteData = System.IO.File.ReadAllBytes(path);
			Debug.Log ("loadTexturefromFile length : " + readByteData.Length);
			if (readByteData.Length > 0)
			{
				// The 2x2 size is only a starting size, which LoadImage replaces with the image's
				// own dimensions.
				texture = new Texture2D (2, 2); 
				// Returns false when the file is missing, empty, or cannot be decoded.
				if (!texture.LoadImage (readByteData))
					return false;
				texture.filterMode = FilterMode.Bilinear;
				image.sprite = Sprite.Create (texture, new Rect (0f, 0f, texture.width, texture.height), new Vector2 (0.5f, 0.5f));
				return true;
			}
		}
		return false;
	}

	public static float EaseIn(float percent) {
		if (percent < 0)
			return 0;
		if (percent > 1)
			return 1;
		
		return percent * percent;
	}

	public static float EaseOut(float percent) {
		if (percent < 0)
			return 0;
		if (percent > 1)
			return 1;
		
		return percent * (2 - percent);
	}

	public static float EaseInOut(float percent) {
		// Quadratic on both halves, for example 0.25 gives 0.125 and 0.75 gives 0.875. Unlike
		// EaseIn and EaseOut, input is not clamped.
		return percent < .5 ? 2 * percent * percent : -1 + (4 - 2 * percent) * percent;
	}
}
