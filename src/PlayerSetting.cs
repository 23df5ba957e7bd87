/*
 * Speed in units per second for PlayerMovement, from 1 to 100.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "default", menuName = "Settings/Player")]
public class PlayerSetting : ScriptableObject {
    [Range(1, 100)]
    public float speed;
}
