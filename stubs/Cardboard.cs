// Stand-in for the Cardboard SDK's main component (a device): it only holds the two modes that
// the scripts switch; nothing is drawn.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
	public bool VRModeEnabled;
	public bool DistortionCorrection;
}
