using System.Collections;using System.Collections.Generic;
using UnityEngine;
public class DayNightCycle : MonoBehaviour{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Turns 7 degrees per second around the world origin, so a full cycle takes about 51
        // seconds.
        transform.RotateAround(Vector3.zero, Vector3.right, 7 * Time.deltaTime);
    }
}
