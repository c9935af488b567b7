/*
 * Holds the text meshes that show one player's name, record, eraser, ID and password.
 */
using UnityEngine;


public class TestData : MonoBehaviour
{
	public TextMesh nameText = null;
	public TextMesh winText = null;
	public TextMesh loseText = null;
	public TextMesh eraserText = null;
	public TextMesh idText = null;
	public TextMesh passText = null;
}
