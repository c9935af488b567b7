/*
 * Keeps two floor segments leapfrogging along z so that floor continues ahead of the eraser. When
 * the eraser is within 70 units of one segment's z, the other segment is placed 140 units from it,
 * on the eraser's side.
 */
using UnityEngine;

public class GoEraserFloorManager : SingletonCustom<GoEraserFloorManager>
{
    [SerializeField][Header("床のオブジェクト")]
    private Transform[] floorObj = new Transform[2];

    /// <summary>
    /// For example, with the floors at z 0 and 140, an eraser at z -10 moves floor 1 to -140. Floor
    /// 0's range is checked first, and an eraser in neither range moves nothing.
    /// </summary>
    public void MoveFloor(Vector3 _eraserPos)
    {
        //消しゴムの位置がどこに現在あるかでどこへ床を飛ばすか決める
        if (_eraserPos.z > floorObj[0].position.z - 70.0f &&
            _eraserPos.z < floorObj[0].position.z + 70.0f)
        {
            if (_eraserPos.z > floorObj[0].position.z)
            {
                floorObj[1].position = new Vector3(floorObj[1].position.x, floorObj[1].position.y,
                    floorObj[0].position.z + 140.0f);
            }
            else
            {
                floorObj[1].position = new Vector3(floorObj[1].position.x, floorObj[1].position.y,
                    floorObj[0].position.z - 140.0f);
            }
        }
        else if (_eraserPos.z > floorObj[1].position.z - 70.0f &&
                 _eraserPos.z < floorObj[1].position.z + 70.0f)
        {
            if (_eraserPos.z > floorObj[1].position.z)
            {
                floorObj[0].position = new Vector3(floorObj[0].position.x, floorObj[0].position.y,
                    floorObj[1].position.z + 140.0f);
            }
            else
            {
                floorObj[0].position = new Vector3(floorObj[0].position.x, floorObj[0].position.y,
                    floorObj[1].position.z - 140.0f);
            }
        }
    }

    //床の位置セット
    public void SetFloorPos(int _no, Vector3 _pos)
    {
        // _no must be 0 or 1.
        floorObj[_no].position = _pos;
    }

    public Vector3 GetFloorPos(int _no)
    {
        return floorObj[_no].position;
    }
}
