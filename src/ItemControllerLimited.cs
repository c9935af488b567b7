/*
 * Turns an InfiniteScroll into a list of exactly max rows. After setup it sizes the content to fit
 * them and hides any row whose index falls outside 0 to max-1.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerLimited : UnityEngine.EventSystems.UIBehaviour, IInfiniteScrollSetup
{
    [Range (1, 999), SerializeField]
    int max = 30;

    public void OnPostSetupItems ()
    {
        var infScr = GetComponent<InfiniteScroll> ();
        infScr.onUpdateItem.AddListener (OnUpdateItem);

        GetComponentInParent<ScrollRect> ().movementType = ScrollRect.MovementType.Elastic;

        var rect = GetComponent<RectTransform>();
        Vector2 size = rect.sizeDelta;
        // Content height is row size times row count: ItemScale 100 with max 30 gives 3000.
        // Elastic movement then bounces at both ends.
        size.y = (infScr.ItemScale * max);
        rect.sizeDelta = size;
    }
        
    public void OnUpdateItem (int itemCount, GameObject obj)
    {
        if (itemCount < 0 || itemCount >= max) {
            obj.SetActive (false);
        } else {
            obj.SetActive (true);
            var item = obj.GetComponentInChildren<Item> ();
            item.UpdateItem (itemCount);
        }
    }
}
