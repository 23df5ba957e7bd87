/*
 * Moves the object straight across world axes: the vertical axis maps to X, the negated horizontal
 * axis to Z, scaled by settings.speed per second. Frames without input are skipped.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {
    public PlayerSetting settings;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        var vert = Input.GetAxis("Vertical");
        var hor = -Input.GetAxis("Horizontal");

        if (vert != 0 || hor != 0)
        {
            Vector3 moveDirection = new Vector3(vert, 0, hor);

            var movementSpeed = moveDirection * Time.deltaTime * settings.speed;

            transform.position = transform.position + movementSpeed;
        }

    }
}
