/*
 * Finds a point on a Bezier curve of any degree at parameter mu by blending every control point
 * with its Bernstein weight.
 */
using UnityEngine;

public class Bezier {
	//获取Bezier抛物线
	public static Vector3 GetPosition(Vector3[] p, float mu)
	{
		return Bezier.GetPosition (p, p.Length - 1, mu); 
	}

	//计算指定位置的坐标值 - 注意，这个方法是替代Curve.Beziier的替代方法
	//p - 控制点，n - 控制点顶点坐标数
	public static Vector3 GetPosition(Vector3[] p, int n, float mu)
	{
		// Returning the last point here also keeps the division by 1 - mu below from dividing by
		// zero.
		if (mu >= 1)
		{
			return p[n];
		}
		int k;
		float kn, nn, nkn;
		Vector3 r = Vector3.zero;
		kn = 1;
		nkn = Mathf.Pow(1-mu,n);
		for(k = 0; k <= n; k++) 
		{ 
			int nk = n; 
			int kk = k; 
			int nkk = n-k;
			// Here kn is mu^k and nkn is (1 - mu)^(n - k); the while loop multiplies in n! while
			// dividing out k! and (n - k)!, so blend ends as C(n,k) mu^k (1 - mu)^(n - k).
			float blend = kn*nkn; 
			kn *= mu; 
			nkn /= (1-mu);
			while (nk >= 1) 
			{ 
				blend *= nk; 
				nk--; 
				if (kk > 1) { blend /= kk; kk--; }
				if (nkk > 1) { blend /= nkk; nkk--; } 
			}
			r.x += p[k].x*blend; 
			r.y += p[k].y*blend; 
			r.z += p[k].z*blend; 
		}
		return r;
	}

	public static void drawLine(Vector3[] p,Color color, float duration)
	{
	}
}
