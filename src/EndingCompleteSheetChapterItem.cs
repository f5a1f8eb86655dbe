/*
 * Builds the ending entries for one chapter column. Each call destroys the rows made by the
 * previous call, then clones the hidden template row for every record in the shared list whose
 * chapter group index equals the column index plus one. The clones are stacked downward in the
 * item's scenario container, and each one receives its record and the click callback; the chapter
 * heading is set from the same index.
 */
using Game.Common.Api.Model;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class EndingCompleteSheetChapterItem : MonoBehaviour
{
    /// <summary>
    /// Clones made by the last SetData call; kept so a reused scroll cell can destroy them before
    /// refilling, otherwise rows from an earlier chapter would stay under the new ones.
    /// </summary>
    List<RectTransform> chapterItemList = new List<RectTransform>();
    [SerializeField]
    RectTransform chapterItembase;

    public Game.Main.Album.EndingCompleteSheetThumb.EndingCompleteSheetThumbClick EndingCompleteSheetInfoItemClick;

    public void SetData(IList data, int index, GameObject item, Game.Main.Album.EndingCompleteSheetThumb.EndingCompleteSheetThumbClick endingCompleteSheetThumbClick) {

        foreach (var chapterItem in chapterItemList)
        {
            Destroy(chapterItem.gameObject);
        }
        chapterItemList = new List<RectTransform>();

        for (var i = 0; i < data.Count; i++) {
            var completeSheetInfo = data[i] as BELEndingCompleteSheetInfo;
            
            // チャプターごとに分ける
            if (completeSheetInfo.chapter_group_index == index + 1)
            {

                var newItem = Object.Instantiate(chapterItembase) as RectTransform;
                newItem.SetParent(item.transform.FindChild("EndingScenarioContainer").transform, false);
                // Each clone is offset by the template height times the rows already placed: the
                // first sits at y 0, the second at minus one height, and so on.
                newItem.anchoredPosition = new Vector2(0, - chapterItembase.sizeDelta.y * chapterItemList.Count);
                newItem.name = "Scenario" + (i+1);
                newItem.gameObject.SetActive(true);
                chapterItemList.Add(newItem);

                Text chapterName = item.transform.FindChild("Chapter").gameObject.transform.FindChild("Text").GetComponent<Text>();
                chapterName.text = GetCompleteSheetChapterName(index+1);

                var component = newItem.GetComponent<Game.Main.Album.EndingCompleteSheetThumb>();
                component.EndingCompleteSheetInfoItemClick = endingCompleteSheetThumbClick;

                component.SetData(data[i] as BELEndingCompleteSheetInfo);
            }

        }
    }

    /// <summary>
    /// チャプターにあたる文字列をerurn
    /// </summary>
    /// <param name="chapter"></param>
    /// <returns></returns>
    private string GetCompleteSheetChapterName(int chapter) {
        // Chapters 9 and 10 get fixed labels; any other number, e.g. 3, becomes 第3章.
        switch (chapter) {
            case 9:
                return "エンディング";
            case 10:
                return "シークレット";
            default:
                return "第" + chapter + "章";
        }
    }

}
