/*
 * Keeps its constructor arguments unchanged in Label for drawer code to read.
 */
using UnityEngine;

//全てを包含している(ListのElementに対応)
public class LabelAttribute : PropertyAttribute
{
    public readonly object[] Label;

    public LabelAttribute(params object[] Label)
    {
        this.Label = Label;
    }
}
