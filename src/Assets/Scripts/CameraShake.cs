/*
 * Shakes the camera vertically: Shake sets isdem and calls AllEmnemy on
 * ManagerMoveEmnemy.instance, repeats BegineShake every 0.01 s, and schedules StopShake to cancel
 * the repeat and reset the camera's local position to zero.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public static CameraShake instance;
    public Camera maincamera;
    float shakeAmount;
    bool kiemtra;
    void Awake()
    {
        instance = this;
        if (maincamera == null)
        {
            maincamera = Camera.main;
        }
    }
    public void Shake(float amt, float length)
    {
       
        ManagerMoveEmnemy.instance.isdem = true;
        ManagerMoveEmnemy.instance.AllEmnemy();
        shakeAmount = amt;
        InvokeRepeating("BegineShake", 0, 0.01f);
        Invoke("StopShake", length);
  
    }
    void BegineShake()
    {
        if (shakeAmount > 0)
        {
            Vector3 camPos = maincamera.transform.position;
          
        // Offset lies in [-amt, amt): amt 0.2 with Random.value 0.75 gives 0.75*0.4-0.2 = 0.1;
        // each call adds to the current position, so offsets build up until StopShake.
        float offsetY = Random.value * shakeAmount * 2 - shakeAmount;
            camPos.y += offsetY;
            maincamera.transform.position = camPos;
        }
    }
    void StopShake()
    {
        CancelInvoke("BegineShake");
        maincamera.transform.localPosition = Vector3.zero; // ket thuc
        
    }
}
