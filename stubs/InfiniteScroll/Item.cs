// Stand-in of the uGUI InfiniteScroll sample's Item: a row that shows its number.
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Item : UIBehaviour
{
	public Text text;

	public void UpdateItem(int _count)
	{
		text.text = _count.ToString();
	}
}
