// Stand-in for NGUI's TweenRotation: turns its transform between two sets of Euler angles.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        Vector3 angles = from * (1f - factor) + to * factor;
        transform.localRotation = Quaternion.Euler(angles.x, angles.y, angles.z);
    }
}
