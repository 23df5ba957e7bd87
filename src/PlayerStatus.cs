/*
 * Serializable value-type record of one player's connection, join and ready flags, plus input and
 * animation references.
 */
using UnityEngine;

[System.Serializable]
public struct PlayerStatus {
    public bool isConnected;
    public bool isJoined;
    public bool isReady;

    public PlayerInput assignedInput;
    public PoliceAnimation policeAnim;
}
