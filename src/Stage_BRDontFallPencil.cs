/*
 * Ends a two-player pencil battle when a pencil falls. Every frame until the game is cleared, each
 * fallen pencil with a recorded player passes the other player's number to SetPlayerRank before
 * that player's own, then sets the game clear.
 */
using UnityEngine;

public class Stage_BRDontFallPencil : MonoBehaviour
{
  [SerializeField]
  [Header("鉛筆リスト")]
  private Challenge_Object[] pencilList;

  void Update()
  {
    if (SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()) return;

    for (int i = 0; i < pencilList.Length; i++)
    {
      if (pencilList[i].IsFall() && pencilList[i].GetFallPLayer() != null)
      {
        if (pencilList[i].GetFallPLayer().GetPlayerNo() == 0)
        {
          SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(1);
          SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(0);
        }
        else
        {
          SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(0);
          SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(1);
        }

        SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
      }
    }
  }
}
