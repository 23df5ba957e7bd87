/*
 * Asset of starting values and per-second rates read by CarManager; the defaults are limited to
 * 0–100, and the Durability rates are applied to the social level.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DefaultCarSetting", menuName = "Settings/Car")]
public class CarSetting : ScriptableObject
{
    [Range(0,100)]
    public float DefaultDirtyness;

    [Range(0, 100)]
    public float DefaultSocialLevel;

    [Range(0, 100)]
    public float DefaultFuelLevel;

    /// <summary>
    /// Needs at least three entries, read by band at indices 0, 1 and 2.
    /// </summary>
    public Material[] DirtyTextures;

    public float IdleFuelDecrement;
    public float IdleDirtyDecrement;
    public float IdleDurabilityDecrement;

    public float RoamingFuelDecrement;
    public float RoamingDirtyDecrement;
    public float RoamingDurabilityDecrement;

    public float WashingIncrement;
    public float SocialIncrement;

    public float RefuelingIncrement;
}
