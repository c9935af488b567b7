/*
 * Loading indicator: a circle that is hidden at start and turns 45 degrees per second while shown.
 */
using UnityEngine;


public class TestDialog : MonoBehaviour
{
	[SerializeField]
	private GameObject circle = null;

	void Start()
	{
		Hide();
	}
	
	void Update()
	{
		circle.transform.Rotate(new Vector3(0f, 0f, 45f) * Time.deltaTime);
	}

	public void Show()
	{
		circle.SetActive(true);
	}

	public void Hide()
	{
		circle.SetActive(false);
	}
}
