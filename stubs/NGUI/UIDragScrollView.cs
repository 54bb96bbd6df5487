// Stand-in for NGUI's UIDragScrollView: lets a drag on its object scroll a panel; no drags happen here.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
