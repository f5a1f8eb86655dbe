/*
 * Shows a localized success dialog after a present is received, in one of two layouts chosen by
 * GetAvatar. The avatar layout shows an avatar button, a close button and the description text,
 * and the plain layout shows only an OK button. Every button destroys the dialog, and the avatar
 * button also pushes the avatar prefab onto the page container. SetStaticText labels the avatar
 * button only when it is active, so the label depends on GetAvatar having run before Start.
 */
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.Scene;
using Game.Common.Sound;
using UnityEngine;
using UnityEngine.UI;

public class GetPresentSuccessDlg : MonoBehaviour
{
    public Button avatarMakingBtn;
    public Button closeBtn;
    public Button okBtn;
    public Text titleText;
    public Text mainText;
    public Text descriptionText;
    public GameObject bonusText;

    void Start()
    {
        SetStaticText();
        avatarMakingBtn.onClick.AddListener(AvatarMakingClicked);
        closeBtn.onClick.AddListener(CloseBtnClick);
        okBtn.onClick.AddListener(CloseBtnClick);
    }

    private void SetStaticText()
    {
        titleText.text = LanguageJP.PRESENT_GETSUCCESSDLG_TITLETEXT;
        mainText.text = LanguageJP.PRESENT_GETSUCCESSDLG_MAINTEXT;
        descriptionText.text = LanguageJP.PRESENT_GETSUCCESSDLG_DESCRIPTION;
        // IsActive is false when the button is disabled or hidden in the hierarchy, and then its
        // label is left as the prefab set it.
        if (avatarMakingBtn.IsActive())
        {
            avatarMakingBtn.GetComponentInChildren<Text>().text = LanguageJP.PRESENT_GETSUCCESSDLG_AVATARMAKINGBTNTEXT;
        } 
    }

    private void AvatarMakingClicked()
    {
        SoundControll.getInstance().CreateSound("tap");
        // Destroy only takes effect at the end of the frame, so the avatar page is still created
        // by this handler.
        Destroy(this.gameObject);
        StackViewFactory.Create("Game/Main/Avatar/Prefab/Avatar", SceneConstant.sceneContainer.pageContainer, true);
    }

    private void CloseBtnClick()
    {
        SoundControll.getInstance().CreateSound("enter");
        Destroy(this.gameObject);
    }

    /// <summary>
    /// When isBonus is true, bonusText is shown and the description drops to y = -170. Otherwise
    /// the description sits at -50, and bonusText keeps whatever active state it already had,
    /// because it is never hidden here.
    /// </summary>
    public void GetAvatar(bool isAvatar ,bool isBonus = false)
    {
        if (isBonus)
        {
            bonusText.SetActive(isBonus);
            descriptionText.transform.localPosition = new Vector3(0,-170,0);
        }
        else
        {
            descriptionText.transform.localPosition = new Vector3(0, -50, 0);
        }
        if (isAvatar)
        {
            avatarMakingBtn.gameObject.SetActive(true);
            closeBtn.gameObject.SetActive(true);
            descriptionText.gameObject.SetActive(true);
            okBtn.gameObject.SetActive(false);
            // Only the y of mainText moves (-12 here, -35 in the plain layout), and x and z are
            // kept from its current local position.
            mainText.GetComponent<RectTransform>().localPosition = new Vector3(mainText.GetComponent<RectTransform>().localPosition.x, -12, mainText.GetComponent<RectTransform>().localPosition.z); 
        }
        else
        {
            avatarMakingBtn.gameObject.SetActive(false);
            closeBtn.gameObject.SetActive(false);
            descriptionText.gameObject.SetActive(false);
            okBtn.gameObject.SetActive(true);
            mainText.GetComponent<RectTransform>().localPosition = new Vector3(mainText.GetComponent<RectTransform>().localPosition.x, -35, mainText.GetComponent<RectTransform>().localPosition.z);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        // Unhooks the avatar and close button handlers added in Start.
        avatarMakingBtn.onClick.RemoveListener(AvatarMakingClicked);
        closeBtn.onClick.RemoveListener(CloseBtnClick);
    }
}
