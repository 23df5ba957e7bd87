/*
 * Durations in seconds that FireHydrant compares against its timer.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="DefaultHydrantSetting", menuName ="Settings/FireHyddrant")]
public class FireHydrantSetting : ScriptableObject
{
    public float m_SprayingDuration;

    public float m_BrokenDuration; 
}
