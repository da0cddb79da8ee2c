// Stand-in for the DynamicBone physics plug-in: a plain behaviour that Flower switches on and off.
using UnityEngine;

public class DynamicBone : MonoBehaviour
{
}
