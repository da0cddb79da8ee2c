/*
 * Keeps a model on the first face's tracked pose. Every update it copies that pose's position, and
 * its rotation converted from Euler degrees, onto this object's transform.
 */
using UnityEngine;

public class PvzOri : MaskBase
{
    void Awake()
    {

    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        Vector3 v3Coordinate = Masker.Instance.algorithmData.GetModelPosition(0);
        Vector3 v3Rotation = Masker.Instance.algorithmData.GetModelRotation(0);
        gameObject.transform.position = v3Coordinate;
        gameObject.transform.rotation = Quaternion.Euler(v3Rotation);
    }

    public override void ShowMask(bool bActive)
    {
        base.ShowMask(bActive);

        if (bActive)
        {
        }
    }

    public override void OnLostFace()
    {
        base.OnLostFace();
    }
}
