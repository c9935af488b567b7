// Stand-in of the uGUI InfiniteScroll sample's setup interface: InfiniteScroll calls it for each row it makes.
using UnityEngine;

public interface IInfiniteScrollSetup
{
	void OnPostSetupItems();
	void OnUpdateItem(int _itemCount, GameObject _obj);
}
