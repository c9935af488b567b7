// Stand-in of the uGUI InfiniteScroll sample: a vertical list that makes a few rows from its prototype when it
// first runs, and moves rows from one end to the other (onUpdateItem) as the content scrolls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class InfiniteScroll : UIBehaviour
{
	[Serializable]
	public class OnItemPositionChange : UnityEvent<int, GameObject> {}

	public RectTransform itemPrototype;
	public int instantiateItemCount = 9;
	public OnItemPositionChange onUpdateItem = new OnItemPositionChange();

	List<RectTransform> mItems = new List<RectTransform>();
	int mTopIndex;

	// 1行の高さ
	public float ItemScale { get { return itemPrototype.sizeDelta.y; } }

	protected override void Start()
	{
		IInfiniteScrollSetup[] setups = GetComponents<IInfiniteScrollSetup>();
		itemPrototype.gameObject.SetActive(false);
		for (int i = 0; i < instantiateItemCount; i++)
		{
			RectTransform item = Instantiate(itemPrototype);
			item.SetParent(transform, false);
			item.name = i.ToString();
			item.anchoredPosition = new Vector2(0f, -ItemScale * i);
			item.gameObject.SetActive(true);
			mItems.Add(item);
			foreach (IInfiniteScrollSetup setup in setups) setup.OnUpdateItem(i, item.gameObject);
		}
		foreach (IInfiniteScrollSetup setup in setups) setup.OnPostSetupItems();
	}

	// スクロール位置に合わせて、見えなくなった行を反対側へ回す
	void Update()
	{
		int top = Mathf.FloorToInt(((RectTransform)transform).anchoredPosition.y / ItemScale);
		while (mTopIndex < top) MoveItem(0, mItems.Count - 1, mTopIndex++ + mItems.Count);
		while (top < mTopIndex) MoveItem(mItems.Count - 1, 0, --mTopIndex);
	}

	void MoveItem(int _from, int _to, int _index)
	{
		RectTransform item = mItems[_from];
		mItems.RemoveAt(_from);
		mItems.Insert(_to, item);
		item.anchoredPosition = new Vector2(0f, -ItemScale * _index);
		onUpdateItem.Invoke(_index, item.gameObject);
	}
}
