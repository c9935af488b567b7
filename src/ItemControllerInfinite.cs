/*
 * Passes every index that InfiniteScroll reports, negative ones too, to the Item under each row,
 * and lets the parent ScrollRect scroll without bounds.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerInfinite : UnityEngine.EventSystems.UIBehaviour, IInfiniteScrollSetup
{
	public void OnPostSetupItems ()
	{
		GetComponent<InfiniteScroll> ().onUpdateItem.AddListener (OnUpdateItem);
		GetComponentInParent<ScrollRect> ().movementType = ScrollRect.MovementType.Unrestricted;
	}

	public void OnUpdateItem (int itemCount, GameObject obj)
	{
		var item = obj.GetComponentInChildren<Item> ();
		item.UpdateItem (itemCount);
	}
}
