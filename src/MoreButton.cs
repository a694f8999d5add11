/*
 * Routes a click by its serialized type: game buttons pass their assigned package string to the
 * adapter, the more button sends a developer message, and start opens the main scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreButton : MonoBehaviour {

	public Image _imgShadow;
	public Image _imgIcon;
	public Image _imgGotIt;

	enum MOREBUTTON_TYPE{
		GAME, MORE,START
	}
	[SerializeField]
	MOREBUTTON_TYPE _type;

	public string packageInfo { get; set;}

	public void OnClick(){
		switch (_type) {
		case MOREBUTTON_TYPE.GAME:
			Adapter.Instance.send (MESSAGE.MOREGAMES_GAME, packageInfo);
			break;
		case MOREBUTTON_TYPE.MORE:
			Adapter.Instance.send (MESSAGE.MOREGAMES_DEV);
			break;
		case MOREBUTTON_TYPE.START:
			UIManager.Instance.changeScene(Def.SCENE_MAIN);
			break;
		}
	}
}
