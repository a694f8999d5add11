/*
 * Quadratic easing maps progress delta onto a value from began to end and returns end once delta
 * reaches 1.
 */
using UnityEngine;

public class Ease : MonoBehaviour {

	//加速公式(起始点,终点,当前值)
	public static float In( float began, float end, float delta ) 
	{
		if ( delta < 1.0f ) {
			return ( end - began ) * delta * delta + began;
		} else {
			return end;
		}
	}

	//减速公式(起始点,终点,当前值)
	public static float Out( float began, float end, float delta ) 
	{
		if ( delta < 1.0f ) {
			float change = end - began;
			float _delta = delta - 2.0f;
			float temp = _delta * delta;
			// This equals change * delta * (2 - delta), so delta 0.5 covers 0.75 of the change.
			return - change * temp + began;
		} else {
			return end;
		}
	}
}
