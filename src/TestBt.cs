/*
 * Enables or disables a tk2dButton and tints its sprite white when usable and dark grey when not.
 */
using UnityEngine;


public class TestBt : MonoBehaviour
{
	[SerializeField]
	private tk2dButton button = null;

	void Start()
	{
	}
	
	void Update()
	{
	}

	public void Valid()
	{
		button.enabled = true;
		button.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f);
	}

	public void Invalid()
	{
		button.enabled = false;
		button.GetComponent<tk2dSprite>().color = new Color(0.3f, 0.3f, 0.3f);
	}
}
