/*
 * Drives a horizontal ScrollRect with left and right arrow buttons that step the content by one
 * item plus spacing. One of the three setup methods must run first. Setup stores the container,
 * item width and count, computes the total content width, decides which arrows show and hooks
 * their click handlers. Each step tweens the container's local position with DOTween, and isMoving
 * blocks further steps until scrollInterval seconds after the tween completes. OnValueChanged
 * keeps arrow visibility in line with the scroll position. AutoScroll steps right every five
 * seconds and wraps to the start near the end.
 */
using Game.Common.Delegate;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Common.Scroll
{
/// <summary>
/// 网格滚动类
/// </summary>
public class GridDisplay : MonoBehaviour
{
    public Button leftArrow;                  // 左增按钮
    public Button rightArrow;                 // 右增按钮
    public float scrollSpeed;                 // 滚动速度
    public float scrollInterval;              // 滚动间隔
    /// <summary>
    /// Invoked after each completed step, before the scrollInterval pause begins.
    /// </summary>
    public DelegateConstant.VoidDelegate moveComplete; // 滚动完成代理

    private ScrollRect scrollRect;             // 滚动区组件
    private Transform gridTransform;           // 滚动项-父物体
    private float itemWidth;                   // 滚动项-宽
    private float space;                       // 滚动项-水平间距
    private float count;                       // 滚动项-总数
    private int onePageItemCount;              // 一页最大滚动数（默认为2）
    private float totalWidth;                  // 滚动项-总宽度
    private bool isArrorAppear;                // 箭头列表是否出现
    private bool isInfiniteScroll;             // 是否无限滚动
    private bool isMoving;                     // 移动中

    /// <summary>
    /// 设置水平容器宽
    /// </summary>
    public void SetHorizontalContainerWidth(GameObject container, float itemWidth, float itemHeight, int itemCount, int onePageItemCount = 2)
    {
        gridTransform = container.transform;
        this.onePageItemCount = onePageItemCount;
        scrollRect = gridTransform.GetComponentInParent<ScrollRect>();
        this.itemWidth = itemWidth;
        this.count = itemCount;

        HorizontalLayoutGroup hLayoutGroup = container.GetComponent<HorizontalLayoutGroup>();
        // Spacing comes from the container's HorizontalLayoutGroup, which must be present or this
        // line throws a NullReferenceException.
        space = hLayoutGroup.spacing;

        // For example, 5 items of width 200 with spacing 10 give 5*200 + 4*10 = 1040. With 0 items
        // the result is -spacing, which the next line clamps to 0.
        totalWidth = count * itemWidth + (count - 1) * space;
        totalWidth = totalWidth <= 0 ? 0 : totalWidth;
        // Only the width changes. The height is kept from the container's current rect.
        container.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(totalWidth, container.GetComponent<RectTransform>().rect.height);

        // With more items than fit on a page, the view starts at the left end, so only the right
        // arrow shows.
        if (count > onePageItemCount)
        {
            isArrorAppear = true;
            leftArrow.gameObject.SetActive(false);
            rightArrow.gameObject.SetActive(true);
            // Each setup call adds these handlers again. Listeners are removed only in OnDestroy.
            leftArrow.onClick.AddListener(LeftArrowOnClickHandler);
            rightArrow.onClick.AddListener(RightArrowOnClickHandler);
        }
        // 不满足条数，左右箭头都不显示
        else
        {
            isArrorAppear = false;
            leftArrow.gameObject.SetActive(false);
            rightArrow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置箭头按钮（用于动态添加滚动项）
    /// </summary>
    /// <param name="container">容器.</param>
    /// <param name="itemCount">滚动项条目数.</param>
    /// <param name="itemWidth">滚动项宽.</param>
    /// <param name="onePageItemCount">一页出现滚动项条目数.(默认2)</param>
    public void SetArrowBtn(GameObject container, int itemCount, float itemWidth, int onePageItemCount = 2)
    {
        gridTransform = container.transform;
        scrollRect = gridTransform.GetComponentInParent<ScrollRect>();
        this.onePageItemCount = onePageItemCount;
        this.count = itemCount;
        this.itemWidth = itemWidth;

        // space is not read from the layout here. It keeps the value stored by an earlier
        // SetHorizontalContainerWidth call, or 0 if there was none.
        totalWidth = count * itemWidth + (count - 1) * space;
        totalWidth = totalWidth <= 0 ? 0 : totalWidth;

        // Resets the view to the left end to match the arrow state chosen below. The container is
        // not resized in this method.
        scrollRect.horizontalNormalizedPosition = 0;
        if (count > onePageItemCount)
        {
            isArrorAppear = true;
            leftArrow.gameObject.SetActive(false);
            rightArrow.gameObject.SetActive(true);
            leftArrow.onClick.AddListener(LeftArrowOnClickHandler);
            rightArrow.onClick.AddListener(RightArrowOnClickHandler);
        }
        // 不满足条数，左右箭头都不显示
        else
        {
            isArrorAppear = false;
            leftArrow.gameObject.SetActive(false);
            rightArrow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置箭头按钮 (无限滚动)
    /// </summary>
    /// <param name="container">容器.</param>
    /// <param name="itemWidth">滚动项宽.</param>
    /// <param name="onePageItemCount">一页出现滚动项条目数.(默认2)</param>
    public void SetInifiniteArrowBtn(GameObject container, float itemWidth, int onePageItemCount = 2)
    {
        gridTransform = container.transform;
        scrollRect = gridTransform.GetComponentInParent<ScrollRect>();
        this.onePageItemCount = onePageItemCount;
        // With isInfiniteScroll set, both arrow handlers skip their edge checks, so steps are
        // never clamped to an end.
        this.count = 0;
        this.itemWidth = itemWidth;
        isInfiniteScroll = true;

        isArrorAppear = true;
        leftArrow.gameObject.SetActive(true);
        rightArrow.gameObject.SetActive(true);
        leftArrow.onClick.AddListener(LeftArrowOnClickHandler);
        rightArrow.onClick.AddListener(RightArrowOnClickHandler);
    }

    public void LeftArrowOnClickHandler()
    {
        // The normalized position times totalWidth is taken as the distance from the left end. For
        // example, 0.5 * 1040 = 520 exceeds one step of 210, so the grid steps left, while 0.1 *
        // 1040 = 104 snaps the view to the start.
        if (isInfiniteScroll || scrollRect.horizontalNormalizedPosition * totalWidth > itemWidth + space)
        {
            MoveLeftPage();
        }
        // 不足一页，全选中，并全显示
        else
        {
            scrollRect.horizontalNormalizedPosition = 0;
            leftArrow.gameObject.SetActive(false);
            rightArrow.gameObject.SetActive(true);
        }
    }

    private void MoveLeftPage()
    {
        if (isMoving)
        {
            return;
        }
        isMoving = true;
        // Shifts the container right by one item plus spacing. scrollSpeed is passed as the tween
        // duration in seconds, and snapping is off.
        gridTransform.DOLocalMove(new Vector3(gridTransform.localPosition.x + itemWidth + space, gridTransform.localPosition.y, gridTransform.localPosition.z), scrollSpeed, false).OnComplete(MoveComplete);
    }

    public void RightArrowOnClickHandler()
    {
        // Mirrors the left check, measuring the distance left to the right end. For example, (1 -
        // 0.9) * 1040 = 104 is under 210, so the view snaps to the end instead of stepping.
        if (isInfiniteScroll || (1 - scrollRect.horizontalNormalizedPosition) * totalWidth > itemWidth + space)
        {
            MoveRightPage();
        }
        // 不足一页，全选中，并全显示
        else
        {
            scrollRect.horizontalNormalizedPosition = 1;
            leftArrow.gameObject.SetActive(true);
            rightArrow.gameObject.SetActive(false);
        }
    }

    private void MoveRightPage()
    {
        if (isMoving)
        {
            return;
        }
        isMoving = true;
        // Shifts the container left by one item plus spacing, under the same isMoving lock as the
        // left step.
        gridTransform.DOLocalMove(new Vector3(gridTransform.localPosition.x - itemWidth - space, gridTransform.localPosition.y, gridTransform.localPosition.z), scrollSpeed, false).OnComplete(MoveComplete);
    }

    void OnDestroy()
    {
        if (leftArrow != null)
        {
            // RemoveAllListeners clears every runtime listener on each button, not only the
            // handlers added by this component.
            leftArrow.onClick.RemoveAllListeners();
        }
        if (rightArrow != null)
        {
            rightArrow.onClick.RemoveAllListeners();
        }
    }

    public void OnValueChanged(Vector2 vector)
    {
        // When the items fit on one page, both arrows hide and the method stops. This includes
        // infinite mode, where count is 0.
        if (count <= onePageItemCount)
        {
            leftArrow.gameObject.SetActive(false);
            rightArrow.gameObject.SetActive(false);
            return;
        }
        if (null != scrollRect)
        {
            if (isArrorAppear && scrollRect.horizontalNormalizedPosition <= 0)
            {
                leftArrow.gameObject.SetActive(false);
                rightArrow.gameObject.SetActive(true);
            }
            else if (isArrorAppear && scrollRect.horizontalNormalizedPosition > 0 && scrollRect.horizontalNormalizedPosition < 0.999)
            {
                leftArrow.gameObject.SetActive(true);
                rightArrow.gameObject.SetActive(true);
            }
            else if (isArrorAppear && scrollRect.horizontalNormalizedPosition >= 0.999)
            {
                leftArrow.gameObject.SetActive(true);
                rightArrow.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 自动滚动
    /// </summary>
    public void AutoScroll()
    {
        // The first tick comes after 5 seconds, then one every 5 seconds. Each call schedules
        // another repeating invoke, and the method is found by name, so AutoScrollInvoke must keep
        // its name.
        InvokeRepeating("AutoScrollInvoke", 5, 5);
    }

    /// <summary>
    /// 自动滚动
    /// </summary>
    private void AutoScrollInvoke()
    {
        if (count > onePageItemCount)
        {
            // From 0.9 onward the view jumps straight back to the start. Otherwise it steps right
            // through the normal handler, which may snap to the end instead.
            if (scrollRect.horizontalNormalizedPosition >= 0.9)
            {
                scrollRect.horizontalNormalizedPosition = 0;
            }
            else
            {
                RightArrowOnClickHandler();
            }
        }
    }

    private void MoveComplete()
    {
        if (moveComplete != null)
        {
            moveComplete();
        }
        // Keeps isMoving set for scrollInterval more seconds, so arrow clicks during that pause
        // are ignored. MoveFinish is called by name and must keep it.
        Invoke("MoveFinish", scrollInterval);
    }

    private void MoveFinish()
    {
        isMoving = false;
    }
}
}
