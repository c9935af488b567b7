// Cardboard VR SDK の CardboardHead(頭の向きの追従)の代役: センサーが無いので向きは変えない
using UnityEngine;

public class CardboardHead : MonoBehaviour
{
}
