/*
 * Runs once at app start. It sets runtime options, loads saved player data, sends the in-app init
 * message, starts the GDPR check and forces the language setup. After three seconds it moves to
 * the first scene.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Initialize : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {        
        Debug.logger.logEnabled = false;
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        PlayerInfo.Instance.load();
        Adapter.Instance.send(MESSAGE.INAPP_INIT);
        GdprManager.Instance.checkGdprOn();
        // Read for its side effect: the getter fetches the device language and sets the
        // localization language.
        string temp = GameManager.Instance.myLanguage;

        StartCoroutine(changeScene());
    }

    IEnumerator changeScene()
    {
        yield return new WaitForSeconds(3);
        // The agreement screen goes only to Korean-language players who have not agreed, and it is
        // checked before either GDPR condition.
        if(!PlayerInfo.Instance.isAgreeInfo && GameManager.Instance.isKorLan)
        {
            UIManager.Instance.changeScene(Def.SCENE_AGREE);
            yield break;
        }
        else if(GdprManager.Instance.isGdprIpChecking == true)
        {
            UIManager.Instance.changeScene(Def.SCENE_GDPR);
            yield break;
        }
        else if(GdprManager.Instance.isGdprPopOn == true)
        {
            UIManager.Instance.changeScene(Def.SCENE_GDPR);
            yield break;
        }
        bool isFirst = PlayerInfo.Instance.isFirstTime;
        bool isMore = MoreManager.Instance.isMoreViewOk();
        // First-time players, or cases where MoreManager declines, go to the main scene. All
        // others see the More scene.
        if (isFirst || !isMore)
        {
            UIManager.Instance.changeScene(Def.SCENE_MAIN);
        }
        else
        {
            UIManager.Instance.changeScene(Def.SCENE_MORE);
        }
    }
}
