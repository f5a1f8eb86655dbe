// Stand-in for the InfiniteScroll list component and its two-row form: builds its items from itemBase,
// lays them out along the scroll direction, tells the IInfiniteScrollSetup scripts beside it which data
// index each item shows, and (one row) recycles the items through onUpdateItem as the content scrolls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public interface IInfiniteScrollSetup
{
    void OnPostSetupItems();

    void OnUpdateItem(int itemCount, GameObject obj);
}

public class InfiniteScroll : UIBehaviour
{
    public enum Direction
    {
        Vertical,
        Horizontal
    }

    // onUpdateItem: (data index, item) each time an item is moved to show another index.
    [Serializable]
    public class OnItemPositionChange : UnityEventBase
    {
        public void AddListener(Action<int, GameObject> call)
        {
            AddCall(call);
        }

        public void RemoveListener(Action<int, GameObject> call)
        {
            RemoveCall(call);
        }

        public void Invoke(int index, GameObject item)
        {
            foreach (Delegate call in Calls())
            {
                ((Action<int, GameObject>)call)(index, item);
            }
        }
    }

    public RectTransform itemBase;
    public int defaultItemCount;
    public Direction direction = Direction.Horizontal;
    public OnItemPositionChange onUpdateItem = new OnItemPositionChange();

    protected readonly LinkedList<RectTransform> itemList = new LinkedList<RectTransform>();
    private int currentItemNo;
    private int margin;

    public float ItemScale
    {
        get { return direction == Direction.Vertical ? itemBase.sizeDelta.y : itemBase.sizeDelta.x; }
    }

    public void CreatDefaultItem()
    {
        CreateItems(defaultItemCount, 0);
    }

    // The carousel keeps half of its items before the first one, so it can be scrolled either way.
    public void CreateCaroucelItem()
    {
        CreateItems(defaultItemCount, -(defaultItemCount / 2));
    }

    protected void CreateItems(int count, int first)
    {
        foreach (RectTransform old in itemList)
        {
            Destroy(old.gameObject);
        }
        itemList.Clear();
        onUpdateItem.RemoveAllListeners();
        itemBase.gameObject.SetActive(false);
        currentItemNo = first;
        margin = -first;

        List<IInfiniteScrollSetup> setups = new List<IInfiniteScrollSetup>();
        foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
        {
            if (behaviour is IInfiniteScrollSetup)
            {
                setups.Add((IInfiniteScrollSetup)behaviour);
            }
        }

        for (int i = 0; i < count; i++)
        {
            RectTransform item = Instantiate(itemBase, transform, false);
            item.name = itemBase.name + i;
            item.gameObject.SetActive(true);
            itemList.AddLast(item);
            Place(item, first + i);
            foreach (IInfiniteScrollSetup setup in setups)
            {
                setup.OnUpdateItem(first + i, item.gameObject);
            }
        }
        foreach (IInfiniteScrollSetup setup in setups)
        {
            setup.OnPostSetupItems();
        }
    }

    protected virtual void Place(RectTransform item, int index)
    {
        item.anchoredPosition = direction == Direction.Vertical ? new Vector2(0f, -ItemScale * index) : new Vector2(ItemScale * index, 0f);
    }

    protected virtual void Update()
    {
        if (itemList.Count == 0 || ItemScale <= 0f)
        {
            return;
        }
        RectTransform content = (RectTransform)transform;
        float position = direction == Direction.Vertical ? content.anchoredPosition.y : -content.anchoredPosition.x;
        int wanted = (int)Math.Floor(position / ItemScale) - margin;
        while (currentItemNo < wanted)
        {
            RectTransform item = itemList.First.Value;
            itemList.RemoveFirst();
            itemList.AddLast(item);
            currentItemNo++;
            int index = currentItemNo + itemList.Count - 1;
            Place(item, index);
            onUpdateItem.Invoke(index, item.gameObject);
        }
        while (currentItemNo > wanted)
        {
            RectTransform item = itemList.Last.Value;
            itemList.RemoveLast();
            itemList.AddFirst(item);
            currentItemNo--;
            Place(item, currentItemNo);
            onUpdateItem.Invoke(currentItemNo, item.gameObject);
        }
    }
}

// Two rows filled column by column; it builds an item for every entry of the data, so nothing is recycled.
public class InfiniteScrollDoubleRow : InfiniteScroll
{
    // The step from one column of two cells to the next.
    public float CellScale
    {
        get { return ItemScale; }
    }

    public void SetData(IList data)
    {
        CreateItems(data.Count, 0);
    }

    protected override void Place(RectTransform item, int index)
    {
        if (direction == Direction.Vertical)
        {
            item.anchoredPosition = new Vector2(itemBase.sizeDelta.x * (index % 2), -CellScale * (index / 2));
        }
        else
        {
            item.anchoredPosition = new Vector2(CellScale * (index / 2), -itemBase.sizeDelta.y * (index % 2));
        }
    }

    protected override void Update()
    {
    }
}
