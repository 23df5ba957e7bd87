using UnityEngine;

public class Vehicle : MonoBehaviour {
    public XInputDotNetPure.PlayerIndex playerIndex;
    [SerializeField]
    public Rigidbody m_rb;
    PoliceAnimation anim;

    public float currentSpeed;
    [Tooltip("In kmph.")]
    public float maxSpeed = 160;
    public float maxTorque = 100f;
    public float speedModifier = 4;
    public float maxBreakTorque = 200f;
    public float maxSteeringAngle = 60f;

    void Start()
    {
        m_rb = GetComponent<Rigidbody>();
        anim = GetComponent<PoliceAnimation>();
    }

    void Update()
    {
        // Velocity is overwritten every frame from currentSpeed along forward, so physics impulses
        // do not carry over; e.g. currentSpeed 10 gives 40 units per second.
        m_rb.velocity = transform.forward * currentSpeed * speedModifier;
    }

    /// <summary>
    /// Forward input adds up to maxTorque per second. Pulling back while moving brakes twice as
    /// fast, and reversing builds at half rate down to -maxSpeed/2. No input decays forward speed
    /// by 0.8 maxTorque per second, down to zero.
    /// </summary>
    public virtual void Accelerate(float direction, float amount = 1.0f)
    {

        if (direction > 0)
        {
            // The check comes before adding, so speed can pass maxSpeed by one frame's step.
            if (currentSpeed < maxSpeed)
            {
                currentSpeed += direction * maxTorque * Time.deltaTime;
            }
        }
        else if (direction < 0)
        {
            if (currentSpeed > 0)
            {
                currentSpeed += direction * 2 * maxTorque * Time.deltaTime;
            }
            else if (currentSpeed > -maxSpeed / 2)
            {
                currentSpeed += direction / 2 * maxTorque * Time.deltaTime;
            }
        }
        else if (currentSpeed > 0)
        {
            currentSpeed = Mathf.Max(0, currentSpeed - .8f * maxTorque * Time.deltaTime);
        }
    }

    public void Break(float amount = 1.0f)
    {
    }

    public virtual void Steer(float direction, float amount = 1.0f)
    {
        // Turn rate scales with currentSpeed, so a stopped car cannot turn and a reversing one
        // turns the other way; at speed 4 it turns maxSteeringAngle degrees per second.
        transform.Rotate(Vector3.up, direction * Time.deltaTime * maxSteeringAngle * (currentSpeed / 4));


    }

    void OnCollisionEnter(Collision collision)
    {
        // Any collision cuts speed to a third, e.g. 90 to 30.
        currentSpeed /= 3;
        anim.Crash();
    }
}
