// Stand-in for NGUI's UIGrid: the cell size its children are laid out by.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
}
