/*
 * Controls a police car's siren, engine and crash sounds. PlayerInput feeds engine speed, the
 * input scripts toggle the siren, and Vehicle calls Crash on collision.
 */
using UnityEngine;

public class PoliceAnimation : MonoBehaviour
{
    public Animator sirenAnim;
    public AudioSource sirenAudio;
    public AudioSource crashAudio;
    public AudioSource engineAudio;

    // Use this for initialization
    void Start() { }

    void Update() { }

    public void Speed(float f)
    {
        // For example, f = 0.5 gives volume 0.5 and pitch 1.5, and a negative f also gives a
        // negative pitch.
        engineAudio.volume = Mathf.Abs(f);
        engineAudio.pitch = f * 3;
    }

    public void ResumeSiren()
    {
        // Shows the siren mesh, enables its animator and unpauses its audio together; PauseSiren
        // undoes all three.
        sirenAnim.GetComponent<MeshRenderer>().enabled = true;
        sirenAnim.enabled = true;
        sirenAudio.UnPause();
    }
    public void PauseSiren()
    {
        sirenAnim.GetComponent<MeshRenderer>().enabled = false;
        sirenAnim.enabled = false;
        sirenAudio.Pause();
    }

    public void Crash()
    {
        crashAudio.Play();
    }
}
