using UnityEngine;

public class ArcadeVehicle : Vehicle
{
    public float speed;
    public float maxSpeed = 80;

    public void Awake()
    {
        // Kinematic, so forces and gravity no longer move the body; Accelerate positions it
        // directly.
        m_rb.isKinematic = true;
    }

    public void FixedUpdate()
    {


    }

    public override void Accelerate(float direction, float amount = 1)
    {
        Debug.Log(direction);

        if (direction > 0)
        {
            // Speed is checked before adding, so one step can pass maxSpeed slightly: 79.99 plus 1
            // × 0.02 gives 80.01.
            if (speed < maxSpeed)
            {
                speed += amount * Time.deltaTime;
            }
        }
        else if (speed > 0) 
        {
            // Any direction of zero or less slows by 0.2 per second, clamped at zero.
            speed = Mathf.Max(0, speed - 0.2f * Time.deltaTime);
        }

        m_rb.velocity = transform.forward * speed;
        // A kinematic body ignores velocity, so the script moves it by this frame's step.
        m_rb.MovePosition(transform.position + transform.forward * speed * Time.deltaTime);
    }

    public override void Steer(float direction, float amount = 1)
    {
    }
}
