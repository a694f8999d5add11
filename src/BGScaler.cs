/*
 * Stretches this object's width at start by how the screen's aspect ratio compares with portrait
 * 720 by 1280.
 */
using UnityEngine;

public class BGScaler : MonoBehaviour {

	void Start () {
		//根据设备分辨率修改位置和缩放
		float baseNow = 720.0f/1280.0f;//以720*1280为基准
		// A screen with the base shape gives 1; a narrower 1080 by 2340 screen gives 0.4615 /
		// 0.5625, about 0.82.
		float nowWH = ((float)Screen.width/(float)Screen.height)/baseNow;

		transform.localScale = new Vector3(nowWH,1,1);
	}
}
