/*
 * Sizes a two-row grid inside a horizontal ScrollRect and moves it with arrow buttons in steps of
 * normalized position. A setup method must run first: SetGridWidth for subclasses, SetArrowBtn for
 * other callers. Setup turns the item count into a column count, sets the grid width, decides
 * whether arrows show, computes the step size moveSpace and resets the view to the left end. The
 * arrow handlers add or subtract moveSpace and snap to an end when less than one step remains.
 * OnValueChanged matches arrow visibility to the position.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.Common.Scroll
{
/// <summary>
/// 网格滚动类(只能左右滚)
/// </summary>
public class GridScroll : MonoBehaviour
{
    public Button leftArrow;        // 左增按钮
    public Button rightArrow;       // 右增按钮
    public GameObject grid;         // 容器

    private int column;             // 列数
    /// <summary>
    /// The step is a fraction of the scroll range, derived from the column count in the setup
    /// methods.
    /// </summary>
    protected float moveSpace;      // 移动格子，每次移动的距离
    /// <summary>
    /// Arrows appear only when the column count reaches this value. Each setup call overwrites it.
    /// </summary>
    protected int minColumn = 3;       // 显示滚动箭头最小列数
    private bool isArrorAppear;     // 箭头列表是否出现
    private ScrollRect scrollRect;

    /// <summary>
    /// 设置容器宽
    /// </summary>
    protected void SetGridWidth(int count, int itemWidth, int space, int scrollCount = 3)
    {
        minColumn = scrollCount;     // 显示左右箭头的列数
        scrollRect = grid.GetComponentInParent<ScrollRect>();
        // Items fill two rows, so columns are count/2 rounded up: 7 items give 4 columns and 6
        // items give 3.
        if (count % 2 == 0)
        {
            column = count / 2;
        }
        else
        {
            column = count / 2 + 1;
        }
        RectTransform currentRectTranform = grid.transform.GetComponent<RectTransform>();
        float height = currentRectTranform.rect.height;
        if (0 != column)
        {
            float width = currentRectTranform.rect.width;
            // With fewer columns than minColumn, everything fits and both arrows hide. Hiding is
            // skipped if either button is unassigned.
            if (column < minColumn)
            {
                if (null != leftArrow && null != rightArrow)
                {
                    leftArrow.gameObject.SetActive(false);
                    rightArrow.gameObject.SetActive(false);
                }
                isArrorAppear = false;
            }
            else
            {
                // Arrows are enabled with the view at the left end, so only the right arrow shows.
                // Both buttons must be assigned on this path.
                isArrorAppear = true;
                leftArrow.gameObject.SetActive(false);
                rightArrow.gameObject.SetActive(true);
            }
            // For example, 4 columns of width 100 with spacing 10 give 4*100 + 3*10 = 430.
            currentRectTranform.sizeDelta = new Vector2(itemWidth * column + space * (column - 1), height);
        }
        else
        {
            if (null != leftArrow && null != rightArrow)
            {
                leftArrow.gameObject.SetActive(false);
                rightArrow.gameObject.SetActive(false);
            }
            currentRectTranform.sizeDelta = new Vector2(0, height);
        }
        // With 5 columns the step is 1/(5 - 2.55) ≈ 0.408. With fewer than three columns the
        // divisor is negative, so the step is negative.
        moveSpace = 1f / (column - 2.55f);
        // Every layout starts at the left end, which matches the arrow state set above.
        scrollRect.horizontalNormalizedPosition = 0;
    }

    /// <summary>
    /// 设置箭头按钮
    /// </summary>
    /// <param name="itemCount">条目数.</param>
    /// <param name="itemWidth">Item的宽.</param>
    /// <param name="space">间距.</param>
    /// <param name="onePageItemCount">一页最大出现的条目数.(默认3)</param>
    public void SetArrowBtn(int itemCount, float itemWidth, int space, int onePageItemCount = 3)
    {
        // Uses the same layout steps as SetGridWidth, but takes a float item width and is public.
        scrollRect = grid.GetComponentInParent<ScrollRect>();
        minColumn = onePageItemCount;
        if (itemCount % 2 == 0)
        {
            column = itemCount / 2;
        }
        else
        {
            column = itemCount / 2 + 1;
        }
        RectTransform currentRectTranform = grid.transform.GetComponent<RectTransform>();
        float height = currentRectTranform.rect.height;
        if (0 != column)
        {
            float width = currentRectTranform.rect.width;
            if (column < minColumn)
            {
                if (null != leftArrow && null != rightArrow)
                {
                    leftArrow.gameObject.SetActive(false);
                    rightArrow.gameObject.SetActive(false);
                }
                isArrorAppear = false;
            }
            else
            {
                isArrorAppear = true;
                leftArrow.gameObject.SetActive(false);
                rightArrow.gameObject.SetActive(true);
            }
            currentRectTranform.sizeDelta = new Vector2(itemWidth * column + space * (column - 1), height);
        }
        else
        {
            if (null != leftArrow && null != rightArrow)
            {
                leftArrow.gameObject.SetActive(false);
                rightArrow.gameObject.SetActive(false);
            }
            currentRectTranform.sizeDelta = new Vector2(0, height);
        }
        moveSpace = 1f / (column - 2.55f);
        scrollRect.horizontalNormalizedPosition = 0;
    }

    public void LeftArrowClicked()
    {
        // Adds one step while a full step still fits below 1. With a step of 0.408, position 0.5
        // moves to 0.908, while 0.7 snaps to 1.
        if (scrollRect.horizontalNormalizedPosition <= 1 - moveSpace)
        {
            scrollRect.horizontalNormalizedPosition = scrollRect.horizontalNormalizedPosition + moveSpace;
        }
        // 不足一页，全选中，并全显示
        else
        {
            scrollRect.horizontalNormalizedPosition = 1;
            rightArrow.gameObject.SetActive(false);
            leftArrow.gameObject.SetActive(true);
        }
    }

    public void RightArrowClick()
    {
        // Subtracts one step while at least a full step remains above 0. With a step of 0.408,
        // position 0.3 snaps to 0.
        if (scrollRect.horizontalNormalizedPosition >= moveSpace)
        {
            scrollRect.horizontalNormalizedPosition = scrollRect.horizontalNormalizedPosition - moveSpace;
        }
        // 不足一页，全选中，并全显示
        else
        {
            scrollRect.horizontalNormalizedPosition = 0;
            rightArrow.gameObject.SetActive(true);
            leftArrow.gameObject.SetActive(false);
        }
    }

    public void OnValueChanged(Vector2 vector)
    {
        // With too few columns, both arrows stay hidden whatever the position.
        if (column < minColumn)
        {
            leftArrow.gameObject.SetActive(false);
            rightArrow.gameObject.SetActive(false);
            return;
        }
        if (null != scrollRect)
        {
            // The ends are tested at exactly 0 and exactly 1, so a position resting just inside
            // either end shows both arrows.
            if (isArrorAppear && scrollRect.horizontalNormalizedPosition <= 0)
            {
                leftArrow.gameObject.SetActive(false);
                rightArrow.gameObject.SetActive(true);
            }
            else if (isArrorAppear && scrollRect.horizontalNormalizedPosition > 0 && scrollRect.horizontalNormalizedPosition < 1)
            {
                leftArrow.gameObject.SetActive(true);
                rightArrow.gameObject.SetActive(true);
            }
            else if (isArrorAppear && scrollRect.horizontalNormalizedPosition >= 1)
            {
                leftArrow.gameObject.SetActive(true);
                rightArrow.gameObject.SetActive(false);
            }
        }
    }
}
}
