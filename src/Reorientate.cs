/*
 * Turns this object against the camera control's yaw change. ResetOrientationCamOnStart holds the
 * rotation at zero for initTime seconds. Update then records the camera's yaw once, and from then
 * on sets this object's yaw to that starting yaw minus the current one.
 */
using UnityEngine;
using System.Collections;

public class Reorientate : MonoBehaviour
{

    public GameObject CameraControl;
    public bool initializationEnded = false;

    public float initYCamRot;

    public bool init = true;

    public float initTime = 1;
    public void ResetOrientationCamOnStart()
    {
        StartCoroutine("ResetOnStartDuringAWhile");
    }

    void Update()
    {
        if (initializationEnded)
        {

            Vector3 lTempCSEuler = CameraControl.transform.localEulerAngles;

            if (init)
            {
                initYCamRot = lTempCSEuler.y;
                init = false;
            }

            // For example, a starting yaw of 30 with the camera now at 50 turns this object to
            // -20.
            transform.localEulerAngles = new Vector3(0, initYCamRot - lTempCSEuler.y, 0);
        }

    }

    private IEnumerator ResetOnStartDuringAWhile()
    {
        float time = Time.time;
        while (Time.time - time < initTime)
        {
            transform.localEulerAngles = new Vector3(0, 0, 0);
            yield return null;
        }
        initializationEnded = true;
    }
}
