/*
 * Drives the header's side menu. The menu button toggles the list. Each entry button closes the
 * list and, unless its screen is already the current one, plays a tap sound and stacks that
 * screen's prefab onto the page container. The current-screen value is static, so it is shared by
 * every SideMenu instance. AutoHide is meant for presses outside the menu and works with the flag
 * the menu button sets.
 */
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Common.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Common.Module
{
    /// <summary>
    /// ヘッダーから開くサイドメニュー
    /// </summary>
    public class SideMenu : MonoBehaviour
    {
        /// <summary>
        /// Written only by Transition here; it stays None until the first entry is opened.
        /// </summary>
        public static SideMenuEnum currentSideMenuEnum = SideMenuEnum.None;

        public Button menuBtn;
        public GameObject menuList;
        public Button myPageBtn;
        public Button statusBtn;
        public Button shopBtn;
        public Button albumBtn;
        public Button optionBtn;

        private bool isToggled;

        private void Start()
        {
            // The list starts closed whatever its state in the prefab.
            menuList.SetActive(false);
            menuBtn.onClick.AddListener(MenuBtnOnClickHandler);
            myPageBtn.onClick.AddListener(() => Transition(SideMenuEnum.MyPage, "Game/Main/MyPage/Prefab/MyPage"));
            statusBtn.onClick.AddListener(() => Transition(SideMenuEnum.Status, "Game/Main/Status/Prefab/Status"));
            shopBtn.onClick.AddListener(() => Transition(SideMenuEnum.Shop, "Game/Main/Shop/Prefab/Shop"));
            albumBtn.onClick.AddListener(() => Transition(SideMenuEnum.Album, "Game/Main/Album/Prefab/Album"));
            optionBtn.onClick.AddListener(() => Transition(SideMenuEnum.Menu, "Game/Main/Menu/Prefab/Menu"));
        }

        private void OnDestroy()
        {
            menuBtn.onClick.RemoveAllListeners();
            myPageBtn.onClick.RemoveAllListeners();
            statusBtn.onClick.RemoveAllListeners();
            shopBtn.onClick.RemoveAllListeners();
            albumBtn.onClick.RemoveAllListeners();
            optionBtn.onClick.RemoveAllListeners();
        }

        private void MenuBtnOnClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap");
            // Marks this press so the AutoHide call it also triggers does not close the list just
            // opened.
            isToggled = true;
            menuList.SetActive(!menuList.activeSelf);
        }

        /// <summary>
        /// メニューの外を押したら閉じる。開いた押下では閉じない
        /// </summary>
        public void AutoHide()
        {
            // The first call after a menu button press only clears the flag; the next call closes
            // the list.
            if (isToggled)
            {
                isToggled = false;
                return;
            }
            menuList.SetActive(false);
        }

        private void Transition(SideMenuEnum sideMenuEnum, string path)
        {
            menuList.SetActive(false);
            // Choosing the screen already shown closes the menu silently instead of stacking a
            // second copy.
            if (currentSideMenuEnum == sideMenuEnum)
            {
                return;
            }
            SoundControll.getInstance().CreateSound("tap");
            StackViewFactory.Create(path, SceneConstant.sceneContainer.pageContainer);
            currentSideMenuEnum = sideMenuEnum;
        }
    }
}
