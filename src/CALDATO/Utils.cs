/*
 * Static helpers with no shared state: wrapping a float into a range, shortening big counts with
 * B/M/K suffixes, comma-grouping digits, loading an image file into a UI Image, and quadratic
 * easing curves. Both suffix formatters scan a NumberUnit table from the largest threshold down
 * and stop at the first match; the long variant hands digit grouping to getCommaNum.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

namespace CALDATO
{
    public class Utils : MonoBehaviour
    {
        /// <summary>
        /// Wraps num into [min, max) by shifting it one whole span at a time: with min 0 and max
        /// 360, 370 becomes 10 and -30 becomes 330. Values far outside the range take many passes.
        /// </summary>
        public static float CLAMP_NUM(float min, float max, float num)
        {
            while (num >= max)
            {
                num -= (max - min);
            }
            while (num < min)
            {
                num += (max - min);
            }
            return num;
        }
        /// <summary>
        /// Holds the threshold a number must reach, the divisor applied when it does, and the
        /// suffix to append.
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
        };
        /// <summary>
        /// Uses the first threshold the number reaches, formatted with up to two decimals:
        /// 1,234,567 gives "1.23M" and 1500 gives "1.5K". Below 1000 the zero row prints the number
        /// unchanged, and a negative number matches no row, so it falls back to ToString.
        /// </summary>
        public static string getNumberUnit(long number)
        {
            string unitString = null;
            List<NumberUnit> unitList = new List<NumberUnit>();
            unitList.Add(new NumberUnit(1000000000L, "B"));
            unitList.Add(new NumberUnit(1000000L, "M"));
            unitList.Add(new NumberUnit(1000L, "K"));
            unitList.Add(new NumberUnit(0L, string.Empty));

            for (int i = 0; i < unitList.Count; ++i)
            {
                if (number >= unitList[i]._number)
                {
                    float num = 0;
                    if (unitList[i]._number > 0)
                    {
                        num = (float)number / unitList[i]._divideNumber;
                    }
                    else
                    {
                        num = number;
                    }
                    unitString = string.Format("{0:0.##}{1}", num, unitList[i]._unit);
                    break;
                }
            }

            if (string.IsNullOrEmpty(unitString))
            {
                unitString = number.ToString();
            }

            return unitString;
        }
        /// <summary>
        /// Thresholds sit far above their divisors, and integer division truncates: 123,456,789,012
        /// gives "123,456M". Values under 1,000,000,000 print whole with commas, and negatives
        /// return an empty string.
        /// </summary>
        public static string getLongNumberUnit(long number)
        {
            string unitString = string.Empty;
            List<NumberUnit> unitList = new List<NumberUnit>();
            unitList.Add(new NumberUnit(100000000000000L, 1000000000L, "B"));
            unitList.Add(new NumberUnit(100000000000L, 1000000L, "M"));
            unitList.Add(new NumberUnit(1000000000L, 1000L, "K"));
            unitList.Add(new NumberUnit(0L, string.Empty));

            for (int i = 0; i < unitList.Count; ++i)
            {
                if (number >= unitList[i]._number)
                {
                    long num = 0;
                    if (unitList[i]._number > 0)
                    {
                        num = number / unitList[i]._divideNumber;
                    }
                    else
                    {
                        num = number;
                    }
                    unitString = string.Format("{0}{1}", getCommaNum(num), unitList[i]._unit);
                    break;
                }
            }

            return unitString;
        }

        /// <summary>
        /// Walks back from the end and inserts a comma before every third digit. Each insert only
        /// shifts text to its right, so lower indices stay valid: 1234567 gives "1,234,567".
        /// firstDigit skips the minus sign, so -1234 gives "-1,234".
        /// </summary>
        public static string getCommaNum(long number)
        {
            string str = number.ToString();
            int count = 0;
            int firstDigit = (number < 0) ? 1 : 0;

            for (int i = str.Length; i > firstDigit; --i)
            {
                if (count > 0 && count % 3 == 0)
                {
                    str = str.Insert(i, ",");
                }
                ++count;
            }

            return str;
        }

        /// <summary>
        /// Returns false if the file is missing, empty or can't be decoded. On success the Image
        /// gets a sprite covering the whole texture with a centered pivot.
        /// </summary>
        public static bool loadTextureFromFile(ref Image image, string path)
        {
            Texture2D texture = null;

            if (System.IO.File.Exists(path) == true)
            {
                byte[] pngBytes = System.IO.File.ReadAllBytes(path);
                Debug.Log("loadTexturefromFile length : " + pngBytes.Length);

                if (pngBytes.Length > 0)
                {
                    // The 2x2 size is only a placeholder; LoadImage resizes the texture to the
                    // decoded image.
                    texture = new Texture2D(2, 2);

                    if (texture.LoadImage(pngBytes) == false)
                    {
                        return false;
                    }

                    texture.filterMode = FilterMode.Bilinear;

                    image.sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Quadratic curve that starts slowly: 0.5 gives 0.25.
        /// </summary>
        public static float EaseIn(float percent)
        {
            if (percent < 0.0f)
            {
                return 0.0f;
            }
            else if (percent > 1.0f)
            {
                return 1.0f;
            }
            else
            {
                return percent * percent;
            }
        }

        /// <summary>
        /// Quadratic curve that slows near the end: 0.5 gives 0.75.
        /// </summary>
        public static float EaseOut(float percent)
        {
            if (percent < 0.0f)
            {
                return 0.0f;
            }
            else if (percent > 1.0f)
            {
                return 1.0f;
            }
            else
            {
                return percent * (2.0f - percent);
            }
        }

        public static float EaseInOut(float percent)
        {
            // Unlike EaseIn and EaseOut it does not clamp. Both halves give 0.5 at 0.5 and reach 1
            // at 1: 0.25 gives 0.125 and 0.75 gives 0.875.
            return (percent < 0.5f) ? 2.0f * percent * percent : -1.0f + (4.0f - 2.0f * percent) * percent;
        }
    }
}
