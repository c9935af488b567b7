/*
 * Once InfiniteScroll has finished creating rows, this lets the parent ScrollRect scroll without
 * bounds and records that setup is complete.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerLoop : UnityEngine.EventSystems.UIBehaviour, IInfiniteScrollSetup
{
    private bool isSetuped;
    public void OnPostSetupItems ()
    {
        GetComponentInParent<ScrollRect> ().movementType = ScrollRect.MovementType.Unrestricted;
        isSetuped = true;
    }

    public void OnUpdateItem (int itemCount, GameObject obj)
    {
        if (isSetuped)
            return;

        var item = obj.GetComponentInChildren<Item> ();

        item.UpdateItem (itemCount);
    }

}
