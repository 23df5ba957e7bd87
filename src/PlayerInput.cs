/*
 * Reads one player's input each frame and drives the Vehicle and PoliceAnimation on the same
 * object. In gamepad mode, the left stick X steers, the right trigger accelerates, the left
 * trigger passes a negative direction, A holds the siren and B calls Break. In keyboard mode, A
 * and D steer, W accelerates and S calls Break. When no drive input is given, Accelerate(0) lets
 * the car coast.
 */
using UnityEngine;
using XInputDotNetPure; // Required in C#

public class PlayerInput : MonoBehaviour
{
    public Vehicle vehicle;

    public PlayerIndex playerIndex;
    public bool keyboardControl = false;

    PoliceAnimation anim;

    [SerializeField]
    public Material[] m_PlayerCarMats;

    [SerializeField]
    public MeshRenderer m_MeshRenderer;

    GamePadState state;
    GamePadState prevState;

    void Awake()
    {
        // Fetched in Awake so it is set before Start copies playerIndex into it.
        vehicle = GetComponent<Vehicle>();
    }

    void Start()
    {
        vehicle.playerIndex = playerIndex;
        anim = GetComponent<PoliceAnimation>();
    }

    void Update()
    {
        if (!keyboardControl)
        {
            prevState = state;
            state = GamePad.GetState(playerIndex);

            vehicle.Steer(state.ThumbSticks.Left.X, state.ThumbSticks.Left.X);
            // For example, a squared speed of 350 gives 0.5, which PoliceAnimation turns into
            // volume 0.5 and pitch 1.5.
            anim.Speed(vehicle.m_rb.velocity.sqrMagnitude / 700);

            if (state.Triggers.Right > 0)
            {
                // The right trigger takes priority when both triggers are held.
                vehicle.Accelerate(state.Triggers.Right, state.Triggers.Right);
            }
            else if (state.Triggers.Left > 0)
            {
                // The negated left trigger brakes forward motion, then reverses.
                vehicle.Accelerate(state.Triggers.Left * -1, state.Triggers.Left);
            }
            else
            {
                vehicle.Accelerate(0, 1);
            }

            if (state.Buttons.A == ButtonState.Pressed)
            {
                anim.ResumeSiren();
            }
            else
            {
                anim.PauseSiren();
            }

            if (state.Buttons.B == ButtonState.Pressed)
            {
                vehicle.Break(.5f);
            }

            else
            {
                vehicle.Break(0); 
            }

        }
        else
        {
            vehicle.Break(0);

            if (Input.GetKey(KeyCode.A))
            {
                vehicle.Steer(-1, 1);
            }
            else if (Input.GetKey(KeyCode.D))
            {
                vehicle.Steer(1, 1);
            }
            else
            {
                vehicle.Steer(0, 1);
            }

            if (Input.GetKey(KeyCode.S))
            {
                // While S is held, Accelerate is not called, so that frame has no coasting decay.
                vehicle.Break(1);
            }
            else if (Input.GetKey(KeyCode.W))
            {
                vehicle.Accelerate(1, 1);
            }
            else
            {
                vehicle.Accelerate(0, 1);
            }
        }
    }
}
