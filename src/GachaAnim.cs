/*
 * Shows a clickable envelope that, once its button is wired, hands its gacha material to a
 * callback and removes itself. Start delays wiring the button by 1.5 seconds, so taps before then
 * do nothing. A tap, or a direct End call, fires OpenGachaGet if it is set, passes
 * gachaCollectionMeterial, and destroys the object; OnDestroy then unhooks the handler. Three
 * public methods each play one named gacha sound.
 */
using UnityEngine;
using DG.Tweening;

using Game.Common.Api.Model;
using Game.Main.Gacha;
using Game.Common.Assetbundle;
using Game.Util;
using Game.Common.GlobalData;
using Game.Common.Scene;
using Game.Common.Factory;
using UnityEngine.UI;
using Game.Common.Sound;
using Game.Common.View;

public class GachaAnim : MonoBehaviour
{
    /// <summary>
    /// 封筒
    /// </summary>
    public Button button;

    /// <summary>
    /// ガチャコレクション素材
    /// </summary>
    [HideInInspector]
    public BELGachaCollectionMeterial gachaCollectionMeterial;

	/// <summary>
	/// ガチャ取得表示デリゲート
	/// </summary>
    public delegate void OpenGachaGetDelegate(BELGachaCollectionMeterial gachaCollectionMeterial);
    public OpenGachaGetDelegate OpenGachaGet = null;

    void Start()
    {
        // Invoke finds the method by its name string, so renaming LetBtnClick without changing
        // this string means the button is never wired.
        Invoke("LetBtnClick",1.5f);
    }

    void LetBtnClick()
    {
        button.onClick.AddListener(ButtonOnClickHandler);
    }

    void OnDestroy()
    {
        button.onClick.RemoveListener(ButtonOnClickHandler);
    }

    /// <summary>
    /// 封筒クリックイベント
    /// </summary>
    private void ButtonOnClickHandler()
    {
        End();
    }

    public void End()
    {
        if (OpenGachaGet != null)
        {
            OpenGachaGet(gachaCollectionMeterial);
        }

        Destroy(gameObject);
    }

    public void PlaySound1()
    {
        SoundControll.getInstance().CreateSound("gacha_01fall",null);
    }

    public void PlaySound2()
    {
        SoundControll.getInstance().CreateSound("gacha_02elastic", null);
    }

    public void PlaySound3()
    {
        SoundControll.getInstance().CreateSound("gacha_03open",null);
    }
}
