/*
 * Runs a three-state cycle for a hydrant. A trigger entered while in Default hides the mesh,
 * starts the spray and plays the hit sound. After m_SprayingDuration seconds the spray stops and
 * the state becomes Broken. After m_BrokenDuration more seconds the mesh reappears and the hydrant
 * can be hit again.
 */
using UnityEngine;

public class FireHydrant : MonoBehaviour
{
    public enum HydrantState
    {
        Default,
        Spraying,
        Broken
    }

    private HydrantState m_State;

    [SerializeField]
    private MeshRenderer m_FireHydrantMeshRender;

    [SerializeField]
    private ParticleSystem m_WaterSpray;

    [SerializeField]
    private FireHydrantSetting m_Settings;

    [SerializeField]
    private AudioSource hitSource;

    /// <summary>
    /// Shared by both timed states and reset to 0 at each change.
    /// </summary>
    private float m_Timer;

    public HydrantState State { get { return m_State; } }

	// Use this for initialization
	void Start () {
        m_State = HydrantState.Default;
        m_WaterSpray.Stop();
	}
	
	// Update is called once per frame
	void Update () {

        if(m_State == HydrantState.Spraying)
        {
            m_Timer += Time.deltaTime;
            if(m_Timer >= m_Settings.m_SprayingDuration)
            {
                m_WaterSpray.Stop();
                m_Timer = 0;
                m_State = HydrantState.Broken;
            }
        }

        // Runs in the same frame the spray ends, so the broken timer starts with one frame's
        // deltaTime already added.
        if(m_State == HydrantState.Broken)
        {
            m_Timer += Time.deltaTime;
            if (m_Timer >= m_Settings.m_BrokenDuration)
            {
                m_Timer = 0;
                m_State = HydrantState.Default;
                m_FireHydrantMeshRender.enabled = true; 
            }
        }

    }

    void OnTriggerEnter(Collider other)
    {
        // Triggers while spraying or broken are ignored.
        if(m_State == HydrantState.Default)
        {
            m_FireHydrantMeshRender.enabled = false;
            m_State = HydrantState.Spraying;
            m_WaterSpray.Play();
            hitSource.Play();
        }
    }
}
