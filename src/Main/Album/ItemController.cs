/*
 * Holds the item controllers that connect album lists to recycled scroll cells. Each controller
 * stores its list through SetData; in OnPostSetupItems it subscribes OnUpdateItem to its scroller
 * and clamps the parent ScrollRect. OnUpdateItem then receives a cell index and a reused cell,
 * which it fills from the list or hides. The grid controllers show a cell only when its index is
 * inside the list, while the ending sheet controller treats each cell as a chapter column and lets
 * EndingCompleteSheetChapterItem pick that chapter's records from the whole list.
 */
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine;
using Game.Common.Api.Model;
using Game.Main.Album;
using Game.Common.GlobalData;
using Game.Api.Model.PlayerSignIn;
using System.Collections.Generic;
using Game.Common.Debug;

namespace Game.Main.Album
{
    /// <summary>
    /// アバター編成ページのイベント管理
    /// </summary>
    [RequireComponent(typeof(InfiniteScrollDoubleRow))]
    public class ItemControllerAvatarPage : UIBehaviour, IInfiniteScrollSetup
    {
        // 後でキャストする。
        IList data;
        PlayerCharacterGroup currentPlayerGroup;

        public void SetData(PlayerCharacterGroup currentPlayerGroup, object data)
        {
            this.data = data as IList;
            this.currentPlayerGroup = currentPlayerGroup;
        }

        public void OnPostSetupItems() {
            var scroll = GetComponent<InfiniteScrollDoubleRow>();
            scroll.onUpdateItem.AddListener(OnUpdateItem);
            GetComponentInParent<UnityEngine.UI.ScrollRect>().movementType = UnityEngine.UI.ScrollRect.MovementType.Clamped;
        }

        public void OnUpdateItem(int index, GameObject item)
        {
            // Cells past the end of the list are hidden, e.g. with 5 entries the cell for index 5
            // is deactivated, and only active cells get data.
            item.SetActive(index < data.Count);
            if (item.activeSelf)
            {
                var component = item.GetComponent<AvatarPageItemContainer>();
                component.SetData(this.currentPlayerGroup, data[index] as PlayerAlbumAvatarSave);
            }
        }
    }
          
/// <summary>
/// エンディングコンプシートページのイベント管理
/// </summary>
[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerEndingCompleteSheetPage : UIBehaviour, IInfiniteScrollSetup
{
    // 後でキャストする。
    public IList data;
    GlobalData.AlbumTabType albumTabType;
    CharacterEndSheetPage characterEndSheetPage;
    public Game.Main.Album.EndingCompleteSheetThumb.EndingCompleteSheetThumbClick EndingCompleteSheetInfoItemClick;
    public Game.Main.Album.AlbumThumb.AlbumThumbClick AlbumInfoItemClick;

    [SerializeField]
    RectTransform chapterItembase;

    public void SetData(CharacterEndSheetPage scenarioPage, GlobalData.AlbumTabType albumTabType, object data)
    {
        this.data = data as IList;
        this.albumTabType = albumTabType;
        this.characterEndSheetPage = scenarioPage;
    }

    public void OnPostSetupItems()
    {
        var scroll = GetComponent<InfiniteScroll>();
        scroll.onUpdateItem.AddListener(OnUpdateItem);
        var rectTransform = GetComponent<RectTransform>();
        var rectTransformSizeDelta = rectTransform.sizeDelta;
        // The content width is one item size per chapter group, e.g. size 300 with 10 groups gives
        // 3000. It needs characterEndSheetPage, so SetData must run before this.
        rectTransformSizeDelta.x = scroll.ItemScale * this.characterEndSheetPage.chapterGroupIndexMax;
        rectTransform.sizeDelta = rectTransformSizeDelta;
        GetComponentInParent<UnityEngine.UI.ScrollRect>().movementType = UnityEngine.UI.ScrollRect.MovementType.Clamped;
    }

    public void OnUpdateItem(int index, GameObject item)
    {
        if (this.chapterItembase != null)
        {
            // The serialized template row is kept hidden on every update.
            this.chapterItembase.gameObject.SetActive(false);
        }

        // Cells are limited by the chapter maximum rather than the list size, because one cell
        // holds all records of a chapter; cell index 2 shows chapter group 3.
        if (index < 0 || index >= Common.ConstDef.Constants.PERSONAL_STORY_CHAPTER_MAX_NUM)
        {
            item.SetActive(false);
        }
        else
        {
            item.SetActive(true);
            var chapterItem = item.GetComponent<EndingCompleteSheetChapterItem>();
            // The callback is passed into SetData for the rows and is also stored on the chapter
            // item itself.
            chapterItem.SetData(data, index, item, this.EndingCompleteSheetInfoItemClick);
            chapterItem.EndingCompleteSheetInfoItemClick = this.EndingCompleteSheetInfoItemClick;
        }

    }
}

/// <summary>
/// GridScrollPageのイベント管理
/// </summary>
[RequireComponent(typeof(InfiniteScrollDoubleRow))]
public class ItemControllerEventPage : UIBehaviour, IInfiniteScrollSetup
{
    // 後でキャストする。
    IList data;
    GlobalData.AlbumTabType albumTabType;
    EventPage eventPage;
    public Game.Main.Album.AlbumThumb.AlbumThumbClick AlbumInfoItemClick;

    public void SetData(EventPage eventPage, GlobalData.AlbumTabType albumTabType, object data)
    {
        this.data = data as IList;
        this.eventPage = eventPage;
        this.albumTabType = albumTabType;
    }

    public void OnPostSetupItems()
    {
        var scroll = GetComponent<InfiniteScrollDoubleRow>();
        scroll.onUpdateItem.AddListener(OnUpdateItem);
        GetComponentInParent<UnityEngine.UI.ScrollRect>().movementType = UnityEngine.UI.ScrollRect.MovementType.Clamped;
    }

    public void OnUpdateItem(int index, GameObject item)
    {
        // Same rule as the other grids: indexes at or past the list count hide the cell.
        item.SetActive(index < data.Count);
        if (item.activeSelf)
        {
            var component = item.GetComponent<AlbumThumb>();
            component.albumTabType = albumTabType;
            component.AlbumInfoItemClick = this.AlbumInfoItemClick;

            component.SetData(data[index] as BELAlbumCgInfo);
        }
    }
}

/// <summary>
/// ScenarioPageのイベント管理
/// </summary>
[RequireComponent(typeof(InfiniteScrollDoubleRow))]
public class ItemControllerScenarioPage : UIBehaviour, IInfiniteScrollSetup
{
    // 後でキャストする。
    public IList data;
    GlobalData.AlbumTabType albumTabType;
    ScenarioPage scenarioPage;
    VoiceScenarioPage voiceScenarioPage;
    public Game.Main.Album.EndingCompleteSheetThumb.EndingCompleteSheetThumbClick EndingCompleteSheetInfoItemClick;
    public Game.Main.Album.AlbumThumb.AlbumThumbClick AlbumInfoItemClick;

    public void SetData<T>(T scenarioPage, GlobalData.AlbumTabType albumTabType, object data)
    {
        this.data = data as IList;
        this.albumTabType = albumTabType;
        // The type argument decides which page field is kept; any other T stores neither page.
        if (typeof(T) == typeof(ScenarioPage)) {
            this.scenarioPage = scenarioPage as ScenarioPage;
        }
        else if (typeof(T) == typeof(VoiceScenarioPage))
        {
            this.voiceScenarioPage = scenarioPage as VoiceScenarioPage;
        }
    }

    public void OnPostSetupItems() {
        var scroll = GetComponent<InfiniteScrollDoubleRow>();
        scroll.onUpdateItem.AddListener(OnUpdateItem);
        GetComponentInParent<UnityEngine.UI.ScrollRect>().movementType = UnityEngine.UI.ScrollRect.MovementType.Clamped;
    }

    public void OnUpdateItem(int index, GameObject item)
    {
        item.SetActive(index < data.Count);
        if (item.activeSelf)
        {
            var component = item.GetComponent<AlbumThumb>();
            component.albumTabType = albumTabType;
            component.AlbumInfoItemClick = this.AlbumInfoItemClick;
            // The tab type decides how each entry is cast; a tab other than Scenario or Voice
            // activates the cell but gives it no data.
            if (albumTabType == GlobalData.AlbumTabType.Scenario) {
                component.SetData(data[index] as BELAlbumScenarioInfo);
            } else if (albumTabType == GlobalData.AlbumTabType.Voice) {
                component.SetData(data[index] as BELAlbumVoiceScenarioInfo);
            }
        }
    }
}
}
