using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AudioSource))]
public class GameMusic : MonoBehaviour
{
    public const string MUTE_MUSIC = "MUTE_MUSIC";

    [HideInInspector] //скрывает переменную из списка параметров.
    private AudioSource audioSource;

    [Header("Audio clops")] // Выводит пояснительную надпись почти в любом месте в списке всех параметров
    [SerializeField] // если private, используйте это для того, чтобы увидеть её переменную из \
    private AudioClip[] menuSounds; //---------------------------------------------------------|
    [SerializeField] // если private, используйте это для того, чтобы увидеть её переменную из \
    private AudioClip[] battleSounds; //-------------------------------------------------------| инспектора.

    private ResourceRequest status;

    private bool isPlayBattle; //включён ли боевой трек
    private bool isPlay; //играет ли сейчас музыка

    private static GameMusic instance;

    public static GameMusic Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake () 
    {
        audioSource = GetComponent<AudioSource>();
        var mute = PlayerPrefs.GetInt(MUTE_MUSIC);
        // Any nonzero stored value mutes; the default 0 leaves the music audible.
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
    private void AddSoundInArray(ref AudioClip[] array, AudioClip audioClip)
    {
        int count = array.Length;
        System.Array.Resize(ref array, count + 1);
        array[count] = audioClip;
    }

    public void AddBatleSound(AudioClip audioClip)
    {
        AddSoundInArray(ref battleSounds, audioClip);
    }

    public void AddMenuSound(AudioClip audioClip)
    {
        AddSoundInArray(ref menuSounds, audioClip);
    }

    public AsyncOperation AsyncLoadMusic()
    {
        // Raises background loading priority for the whole application and leaves it raised after
        // loading.
        Application.backgroundLoadingPriority = ThreadPriority.High;
        return SceneManager.LoadSceneAsync("LoaderScenes", LoadSceneMode.Additive);
    }

    /// <summary>
    /// FixedUpdate starts the next track of the current list when the previous one ends; it does
    /// nothing after Stop.
    /// </summary>
    private void FixedUpdate () //Когда в плейлисте теме, проигрывается следующая тема. Длина плейлиста произвольная.
    {
        if (!isPlay)
        {
            return;
        }
        if (!audioSource.isPlaying) //Если трек закончился проигрываться, то проигрываем следующий.
        {
             if (isPlayBattle)
             {
                 PlayBattle();
             }
             else
             {
                 PlayMenu();
             }
        }
    }

    public void PlayMenu () //Следующий трек нужно проигрывать или закончился предыдущий.
    {
         // Restarts when nothing is playing or when switching from battle music; a running menu
         // track is left alone.
         if (!audioSource.isPlaying || isPlayBattle) //Если этот трек не проигрывается или он же раньше не проигрывался
         {
             isPlayBattle = false;
             Play(menuSounds);
         }
    }

    public void PlayBattle () //Следующий трек нужно проигрывать или закончился предыдущий.
    {
         if (!audioSource.isPlaying || !isPlayBattle) //Если этот трек не проигрывается или он же раньше не проигрывался
         {
             isPlayBattle = true;
             Play(battleSounds);
         }
    }

    private void Play(AudioClip[] clips)
    {
        isPlay = true;
        audioSource.Stop();
        // With an empty list nothing plays while isPlay stays true, so FixedUpdate keeps retrying
        // each step.
        if (clips.Length <= 0)
        {
            return;
        }
        // Picks a random clip each time, so the same track may play twice in a row.
        audioSource.PlayOneShot(clips[Random.Range(0, clips.Length)]);
    }

    public void Stop()
    {
        isPlay = false;
        audioSource.Stop();
    }

    public void Delete()
    {
        audioSource.Stop();
        // The instance is cleared first so GameLoader can create a fresh music manager later.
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
        PlayerPrefs.SetInt(MUTE_MUSIC, audioSource.mute ? 1 : 0);
    }

    public void SetPause(bool isPause)
    {
        if (isPause)
        {
            audioSource.Pause();
        }
        else
        {
            audioSource.UnPause();
        }
    }

    public void PlayFinal (AudioClip finalClip)
    {
        // Sets isPlay, so when the final clip ends FixedUpdate resumes the menu or battle list.
        isPlay = true;
        audioSource.Stop();
        audioSource.PlayOneShot(finalClip);
    }
}
