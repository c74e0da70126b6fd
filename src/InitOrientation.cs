using UnityEngine;

/// <summary>
/// The host adds one to the thumbnail prefab, so each copy carries it.
/// </summary>
public class InitOrientation : MonoBehaviour {

	public Vector3 InitEulerOrientation;	//Slot of the thumbnail in the grid
}
