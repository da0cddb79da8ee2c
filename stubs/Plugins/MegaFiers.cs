// Stand-in for the Mega-Fiers mesh deformation plug-in: MegaMorph keeps each channel's percent; there are no meshes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MegaMorph : MonoBehaviour
{
    readonly SortedDictionary<int, float> percents = new SortedDictionary<int, float>();

    public void SetPercent(int channel, float percent)
    {
        percents[channel] = percent;
    }

    public override string ToString()
    {
        return "MegaMorph" + string.Concat(percents.Select(p => string.Format(" {0}={1:F1}", p.Key, p.Value)));
    }
}

public class MegaBox3
{
}

public class MegaModifiers : MonoBehaviour
{
}
