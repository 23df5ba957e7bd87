/*
 * Runs a lobby for four XInput pads. A fresh Start press toggles joining, and a joined pad shows
 * its own car material. Holding A marks a pad ready and shows its siren. Once every connected pad
 * is joined and holding A, a coroutine waits two seconds, enables the joined players' input, and
 * disables this component. OnEnable resets everything for the next round.
 */
using XInputDotNetPure;
using System.Collections;
using UnityEngine;

public class GamepadManager : MonoBehaviour
{
    bool isStarting;
    public PlayerStatus[] gamepadStatus = new PlayerStatus[4];
    GamePadState[] state = new GamePadState[4];
    GamePadState[] prevState = new GamePadState[4];

    void Start()
    {
        DisableCars();
        ResetGamepadStatus();
        isStarting = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Stops polling once the session coroutine is queued, so it starts only once.
        if (isStarting) return;

        bool canContinue = true;

        for (int i = 0; i < gamepadStatus.Length; i++)
        {
            gamepadStatus[i].policeAnim.PauseSiren();
            prevState[i] = state[i];
            // The cast requires the index to stay within 0–3, which matches the four-entry arrays.
            state[i] = GamePad.GetState((PlayerIndex)i);

            if (state[i].IsConnected)
            {
                gamepadStatus[i].isConnected = true;
                // Toggles only on a released-to-pressed edge, so holding Start does not flip
                // joining every frame.
                if (prevState[i].Buttons.Start == ButtonState.Released)
                {
                    if (state[i].Buttons.Start == ButtonState.Pressed)
                    {
                        gamepadStatus[i].isJoined = !gamepadStatus[i].isJoined;
                    }
                }

                if (gamepadStatus[i].isJoined)
                {
                    gamepadStatus[i].assignedInput.m_MeshRenderer.material = gamepadStatus[i].assignedInput.m_PlayerCarMats[i];
                    if (state[i].Buttons.A == ButtonState.Pressed)
                    {
                        // Ready is not latched: releasing A clears it on the next frame.
                        gamepadStatus[i].isReady = true;

                        gamepadStatus[i].policeAnim.ResumeSiren();
                    }
                    else
                    {
                        gamepadStatus[i].isReady = false;

                        gamepadStatus[i].policeAnim.PauseSiren();
                    }

                    if (!gamepadStatus[i].isReady)
                    {
                        canContinue = false;
                    }
                }
                else
                {
                    // Index 4 is the unjoined material, so m_PlayerCarMats needs at least five
                    // entries.
                    gamepadStatus[i].assignedInput.m_MeshRenderer.material = gamepadStatus[i].assignedInput.m_PlayerCarMats[4];
                    canContinue = false;
                }
            }
            else
            {
                // Disconnected pads do not block the start.
                gamepadStatus[i].isConnected = false;
            }
        }

        if (canContinue)
        {
            Debug.Log("Starting Session!");
            isStarting = true;
            StartCoroutine(StartSession());
        }

    }

    public IEnumerator StartSession()
    {
        yield return new WaitForSeconds(2.0f);

        foreach(PlayerStatus player in gamepadStatus)
        {
            if (player.isJoined)
            {
                player.assignedInput.enabled = true;
                player.policeAnim.PauseSiren();
            }
        }

        enabled = false;
    }

    /// <summary>
    /// On the first enable this runs before Start, which repeats the same reset.
    /// </summary>
    void OnEnable()
    {
        DisableCars();
        ResetGamepadStatus();
        isStarting = false;
    }

    public void ResetGamepadStatus()
    {
        for(int i = 0; i < gamepadStatus.Length; i++)
        {
            gamepadStatus[i].isJoined = false;
            gamepadStatus[i].isReady = false;
        }
    }

    public void DisableCars()
    {
        foreach(PlayerStatus player in gamepadStatus)
        {
            player.assignedInput.enabled = false;
            player.policeAnim.PauseSiren();
        }
    }
}
