/*
 * Tracks three stats for a car (dirtiness, social level and fuel) and moves them each frame at
 * rates from a CarSetting asset, depending on the current CarStates value. Other scripts switch
 * the state through the ChangeTo methods. Update first applies DecrementStats, then picks one of
 * three DirtyTextures by dirtiness band, and swaps the renderer's material only when it differs
 * from the one cached in m_CurrentTexture. Start must run first, since it fetches the renderer and
 * copies the starting values from the settings asset.
 */
using UnityEngine;

public class CarManager : MonoBehaviour
{
    public enum CarStates
    {
        Socializing,
        Washing,
        Idle,
        Roaming,
        Refueling
    }

    /// <summary>
    /// Shared settings asset; DirtyTextures must hold at least three materials, because indices 0,
    /// 1 and 2 are read.
    /// </summary>
    [SerializeField]
    private CarSetting m_CarSettings;

    private float m_Speed;
    private float m_Dirtyness;
    private float m_SocialLevel;
    private float m_FuelLevel;

    private MeshRenderer m_MeshRenderer;
    private Material m_CurrentTexture;

    /// <summary>
    /// Cars begin in Roaming, so they lose every stat at the roaming rates until another state is
    /// set.
    /// </summary>
    private CarStates m_CarState = CarStates.Roaming;

    public float Dirtyness { get { return m_Dirtyness; } }

    public float SocialLevel { get { return m_SocialLevel; } }

    public float FuelLevel { get { return m_FuelLevel; } }

	// Use this for initialization
	void Start () {
        m_MeshRenderer = GetComponent<MeshRenderer>();
        // Cached without assigning it to the renderer, so if the first Update also picks index 0,
        // the renderer keeps whatever material it already has.
        m_CurrentTexture = m_CarSettings.DirtyTextures[0];
        m_Dirtyness = m_CarSettings.DefaultDirtyness;
        m_SocialLevel = m_CarSettings.DefaultSocialLevel;
        m_FuelLevel = m_CarSettings.DefaultFuelLevel;
	}
	
	// Update is called once per frame
	void Update () {
        DecrementStats();
        //Choose dirtyness of car based on dirtyness variable
        //clean
        Material texture = m_CarSettings.DirtyTextures[0];
        //mild dirty
        if (m_Dirtyness < 33)
        {
           texture = m_CarSettings.DirtyTextures[2];
        }
        //medium dirt
        else if (m_Dirtyness < 66 && m_Dirtyness > 33)
        {
            texture = m_CarSettings.DirtyTextures[1];
        }
        // The material is set only when the band changes, and m_CurrentTexture keeps step with it.
        if (m_CurrentTexture != texture)
        {
            m_MeshRenderer.material = m_CurrentTexture = texture;
        }

    }

    /// <summary>
    /// Each rate is per second and is scaled by Time.deltaTime, so a rate of 10 moves a stat by 10
    /// over one second at any frame rate. The bound is checked before the step, so a stat can end a
    /// frame up to one step past 0 or 100 and then stops moving that way.
    /// </summary>
    private void DecrementStats()
    {
        switch (m_CarState)
        {
            case CarStates.Idle:
                if (m_Dirtyness > 0)
                {
                    m_Dirtyness -= m_CarSettings.IdleDirtyDecrement * Time.deltaTime;
                }
                if (m_FuelLevel > 0)
                {
                    m_FuelLevel -= m_CarSettings.IdleFuelDecrement * Time.deltaTime;
                }
                if (m_SocialLevel > 0)
                {
                    m_SocialLevel -= m_CarSettings.IdleDurabilityDecrement * Time.deltaTime;
                }
                break;

            case CarStates.Roaming:
                if (m_Dirtyness > 0)
                {
                    m_Dirtyness -= m_CarSettings.RoamingDirtyDecrement * Time.deltaTime;
                }
                if (m_FuelLevel > 0)
                {
                    m_FuelLevel -= m_CarSettings.RoamingFuelDecrement * Time.deltaTime;
                }
                if (m_SocialLevel > 0)
                {
                    m_SocialLevel -= m_CarSettings.RoamingDurabilityDecrement * Time.deltaTime;
                }
                break;

            // Refueling, Socializing and Washing reuse the idle rates for the stats they do not
            // raise.
            case CarStates.Refueling:
                if (m_FuelLevel < 100)
                {
                    m_FuelLevel += m_CarSettings.RefuelingIncrement * Time.deltaTime;
                }
                if (m_Dirtyness > 0)
                {
                    m_Dirtyness -= m_CarSettings.IdleDirtyDecrement * Time.deltaTime;
                }
                break;

            case CarStates.Socializing:
                if (m_SocialLevel < 100)
                {
                    m_SocialLevel += m_CarSettings.SocialIncrement * Time.deltaTime;
                }
                if (m_Dirtyness > 0)
                {
                    m_Dirtyness -= m_CarSettings.IdleDirtyDecrement * Time.deltaTime;
                }
                if (m_FuelLevel > 0)
                {
                    m_FuelLevel -= m_CarSettings.IdleFuelDecrement * Time.deltaTime;
                }
                break;

            // Washing raises dirtiness toward 100, which leads to the index 0 material.
            case CarStates.Washing:
                if (m_Dirtyness < 100)
                {
                    m_Dirtyness += m_CarSettings.WashingIncrement * Time.deltaTime;
                }
                if (m_FuelLevel > 0)
                {
                    m_FuelLevel -= m_CarSettings.IdleFuelDecrement * Time.deltaTime;
                }
                break;
            default:
                break;
        }
    }

    public void ChangeToWash()
    {
        m_CarState = CarStates.Washing;
    }


    public void ChangeToRepair()
    {
        m_CarState = CarStates.Socializing;
    }

    public void ChangeToIdle()
    {
        m_CarState = CarStates.Idle;
    }

    public void ChangeToRoaming()
    {
        m_CarState = CarStates.Roaming;
    }

    public void ChangeToRefueling()
    {
        m_CarState = CarStates.Refueling;
    }
}
