/*
 * Keeps one sound manager alive across scenes and plays the game's effects on its AudioSource.
 * Awake reads the mute flag from PlayerPrefs, claims the static instance if none is set, destroys
 * any later copy and keeps the object through scene loads. Each Play method passes its Inspector
 * clip to the private Play, and SetMute stores the flag back. Delete stops the sound and frees the
 * instance.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class GameSound : MonoBehaviour
{
    public const string MUTE_SOUND = "MUTE_SOUND";

    private AudioSource audioSource;

    [Header("Audio clips")]
    [SerializeField]
    private AudioClip buttonSound;
    [SerializeField]
    private AudioClip coinSound;
    [SerializeField]
    private AudioClip winSound;
    [SerializeField]
    private AudioClip loserSound;
    [SerializeField]
    private AudioClip attackSound;
    [SerializeField]
    private AudioClip buySound;
    [SerializeField]
    private AudioClip checkerSound;
    [SerializeField]
    private AudioClip explosionSound;
    [SerializeField]
    private AudioClip pressesSound;
    [SerializeField]
    private AudioClip breakableWindowSound;

    private static GameSound instance;

    public static GameSound Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        var mute = PlayerPrefs.GetInt(MUTE_SOUND);
        // Any stored value other than 0 mutes; an absent key reads as 0, so sound starts on.
        audioSource.mute = !(mute == 0);
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    public void PlayButton()
    {
        Play(buttonSound);
    }

    public void PlayCoin()
    {
        Play(coinSound);
    }

    public void PlayWin()
    {
        Play(winSound);
    }

    public void PlayLoser()
    {
        Play(loserSound);
    }

    public void PlayAttack()
    {
        Play(attackSound);
    }

    public void PlayBuy()
    {
        Play(buySound);
    }

    public void PlayChecker()
    {
        Play(checkerSound);
    }

    public void PlayExplosion()
    {
        Play(explosionSound);
    }

    public void PlayPresses()
    {
        Play(pressesSound);
    }

    public void PlayBreakableWindow()
    {
        Play(breakableWindowSound);
    }

    private void Play(AudioClip clip)
    {
        // A sound left unset in the Inspector stays silent.
        if (clip != null)
        {
            // PlayOneShot lets clips overlap instead of replacing one another.
            audioSource.PlayOneShot(clip);
        }
    }

    public void Delete()
    {
        audioSource.Stop();
        // The instance is cleared first so GameLoader can create a fresh sound manager later.
        instance = null;
        Destroy(gameObject);
    }

    public bool GetMute()
    {
        return audioSource.mute;
    }

    public void SetMute(bool mute)
    {
        audioSource.mute = mute;
        // The stored value follows what the source holds, so GetMute and the next Awake agree.
        PlayerPrefs.SetInt(MUTE_SOUND, audioSource.mute ? 1 : 0);
    }
}
