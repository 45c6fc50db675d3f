using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager obj;
    [SerializeField] AudioSource source1;
    [SerializeField] AudioClip[] clips;

    private void Awake()
    {
        obj = this;
    }

    /// <summary>
    /// Plays clips[clip] on the first source after delay seconds.
    /// </summary>
    public void PlaySource1Clip(int clip, float delay)
    {
        source1.clip = clips[clip];
        source1.PlayDelayed(delay);
    }
}
