/*
 * Fills the cross-promotion screen each time it is enabled: the manager supplies icon entries and
 * file paths for the decorative images, which are read from local files into sprites. The screen
 * mode picks a 2×6 or 4×3 grid of twelve buttons. Entries marked as existing are dimmed and get an
 * overlay image; Escape returns to the main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class UIMoregames : MonoBehaviour {
    [SerializeField]
    Image _imgBg = null;
    [SerializeField]
    Image _imgClose = null;
    [SerializeField]
    Image _imgMore = null;
    [SerializeField]
    Image _imgStart = null;
    [SerializeField]
    MoreButton[] _moreBtns = null;
    // Use this for initialization
    void OnEnable () {
        // Twelve slots cover both grids; getIconlist fills the array and the image info through
        // its ref parameters.
        MoreManager.IconInfo[] iconList = new MoreManager.IconInfo[12];
        MoreManager.MoreEtcImgInfo etcImgInfo = new MoreManager.MoreEtcImgInfo ();
        int[] nhCol = { 2, 4 };
        int[] nwRow = { 6, 3 };
        // The screen mode must be 0 or 1 to index the two layout arrays.
        int n = (int)MoreManager.Instance.m_cScreen;
        MoreManager.Instance.getIconlist (ref iconList, ref etcImgInfo);

        // Background
        loadTextureFromFile(ref _imgBg, etcImgInfo.strBackgroundfile);        

        // Center Icons
        Vector2 position = Vector2.zero;
        int k = 0;
        for (int i = 0; i < nhCol[n]; i++) {
            for (int j = 0; j < nwRow[n]; j++) {
                loadTextureFromFile (ref _moreBtns[k]._imgShadow, etcImgInfo.strBtnbackfile);
                _moreBtns[k]._imgShadow.SetNativeSize();
                // Buttons advance with k while entries are read at i + j * nhCol[n]; with mode 0,
                // buttons 0 to 5 take entries 0, 2, 4, 6, 8, 10 and buttons 6 to 11 take entries
                // 1, 3, 5, 7, 9, 11.
                _moreBtns[k].packageInfo = iconList [i + j * nhCol [n]].strPackage;
                loadTextureFromFile (ref _moreBtns[k]._imgIcon, iconList [i + j * nhCol [n]].strImgfile);
                _moreBtns[k]._imgIcon.SetNativeSize();
                if (iconList[i + j * nhCol[n]].nExist == MoreManager.MOBI_EXIST._exist){
                    // Drops the icon to about 29% opacity.
                    _moreBtns[k]._imgIcon.color = new Color (1.0f, 1.0f, 1.0f, 0.2941f);
                }else{
                    _moreBtns[k]._imgIcon.color = Color.white;
                }

                if (iconList [ i + j * nhCol [ n ] ].nExist == MoreManager.MOBI_EXIST._exist) {
                    _moreBtns[k]._imgGotIt.enabled = true;
                    loadTextureFromFile (ref _moreBtns[k]._imgGotIt, etcImgInfo.strGotitfile);
                    _moreBtns[k]._imgGotIt.SetNativeSize();
                }else{
					// Hidden explicitly because the same button can be filled again on a later
					// enable.
					_moreBtns[k]._imgGotIt.enabled = false;
				}
                k++;
            }
        }

        //Right Top Icons - Close
        loadTextureFromFile (ref _imgClose, etcImgInfo.strXbtnfile);
        
        //Left Top Icons - More
        loadTextureFromFile (ref _imgMore, etcImgInfo.strMorebtnfile);

        // Bottom Icons - Start
        loadTextureFromFile (ref _imgStart, etcImgInfo.strStartbtnfile);
    }

    void Update(){
        
        if( Input.GetKeyDown(KeyCode.Escape)){
			UIManager.Instance.changeScene(Def.SCENE_MAIN);
		}
    }

    /// <summary>
    /// Returns false and leaves the image's sprite as it was when the file is missing, empty or not
    /// decodable; LoadImage resizes the 2×2 placeholder to the decoded size, and the sprite spans
    /// the whole texture with a centred pivot.
    /// </summary>
    public bool loadTextureFromFile(ref Image image, string path){
        Texture2D texture = null;

        if(System.IO.File.Exists(path)){
            byte[] filedata = System.IO.File.ReadAllBytes(path);
            if (filedata.Length > 0){
                texture = new Texture2D(2,2);
                if(!texture.LoadImage(filedata)){
                    return false;
                }
                texture.filterMode = FilterMode.Bilinear;
                image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                return true;
            }
        }
        return false;
    }

}
