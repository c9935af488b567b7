/*
 * Holds one sub character's tuning: word bubble height, starting run-in angle, the line shown on a
 * drop, and three ability values for speed, rotation and jump power. The public fields can be set
 * in the Inspector, or set all together by the constructor, which copies each argument into its
 * field.
 */
using UnityEngine;

public class GoEraserSubCharaData : MonoBehaviour
{
    //吹き出し出現位置
    public float startWordBubblePosY;
    //どこから走って出現するか
    public float startAnimRot;
    //落ちた時のセリフ
    public string dropWord;
    //特別な力１
    public float speed;
    //特別な力２
    public float rot;
    //特別な力３
    public float jumpPower;

    /// <summary>
    /// 特別な力などの初期化
    /// </summary>
    /// <param name="_startBubblePosY"></param>
    /// <param name="_startAnimRot"></param>
    /// <param name="_dropWord"></param>
    public GoEraserSubCharaData(float _startBubblePosY, float _startAnimRot, string _dropWord, float _speed, float _rot, float _jumpPower)
    {
        this.startWordBubblePosY = _startBubblePosY;
        this.startAnimRot = _startAnimRot;
        this.dropWord = _dropWord;
        this.speed = _speed;
        this.rot = _rot;
        this.jumpPower = _jumpPower;
    }
}
