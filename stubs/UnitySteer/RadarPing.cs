// Stand-in for UnitySteer's RadarPing: the prefabs only switch it on and off.
using UnityEngine;

public class RadarPing : MonoBehaviour
{
}
