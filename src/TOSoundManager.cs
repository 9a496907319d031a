/*
 * Manages music and SFX through the SoundManager plugin as levels 0 to 3, meaning off, 20%, 50%
 * and 100% volume. Start mutes both channels, and Update starts playback once two seconds have
 * passed, restoring the levels saved in SaveGameManager. ChangeSoundMusic and ChangeSoundSFX cycle
 * a level, and ControlSoundMuic and ControlSFX apply it by muting or unmuting, setting the label
 * text and volume, and saving the level.
 */
using UnityEngine;
using UnityEngine.UI;
using GFramework;

public class TOSoundManager : SingletonMono<TOSoundManager> {
    
    [Header("POSTER MUSIC")]
    public AudioClip musicSound;
    public Text txtSoundMusic;
    /// <summary>
    /// 0 is off; 1, 2 and 3 map to music volumes 0.2, 0.5 and 1.
    /// </summary>
    private int levelSoundMusic;


    [Header("POSTER SFX")]
    public Text txtSFX;
    private int levelSoundSFX;

    private float countTimeSound;
    /// <summary>
    /// Makes Update call startPlaySound only once.
    /// </summary>
    private bool isPlaySound = false; 

    SoundConnection sc;

    // Use this for initialization
    void Start () {
        MuteSoundMusic();
        MuteSFX();
        // Playback starts on the first Update at least two seconds after Start.
        countTimeSound = Time.time + 2;
    }

    void startPlaySound()
    {
        // Music plays through a continuous sound connection that holds only musicSound.
        sc = SoundManager.CreateSoundConnection("TemporarySoundConnection", SoundManager.PlayMethod.ContinuousPlayThrough, new AudioClip[] { musicSound });
        SoundManager.MuteMusic(false);
        SoundManager.MuteSFX(false);

        Singleton<SaveGameManager>.instance.LoadSaveSound();
        SoundManager.Play(musicSound, true, null);
        // These defaults are replaced by the saved levels read two lines below.
        levelSoundMusic = 2;
        levelSoundSFX = 3;
        levelSoundMusic = Singleton<SaveGameManager>.instance.isCheckSoundMusic();
        ControlSoundMuic();
        levelSoundSFX = Singleton<SaveGameManager>.instance.isCheckSFX();
        ControlSFX();
    }

    void Update()
    {
        if (!isPlaySound && countTimeSound < Time.time)
        {
            startPlaySound();
            isPlaySound = true;
        }
    }

    //TEXT MUSIC

    void MuteSoundMusic()
    {
        SoundManager.MuteMusic(true);
    }

    void MuteSFX()
    {
       SoundManager.MuteSFX(true);
    }

    void SetVolume100Music()
    {
        SoundManager.SetVolumeMusic(1);
    }

    void SetVolume50Music()
    {
        SoundManager.SetVolumeMusic(0.5f);
    }

    void SetVolume20Music()
    {
        SoundManager.SetVolumeMusic(0.2f);
    }

    void SetVolume100SFX()
    {
        SoundManager.SetVolumeSFX(1);
    }

    void SetVolume50SFX()
    {
        SoundManager.SetVolumeSFX(0.5f);
    }

    void SetVolume20SFX()
    {
        SoundManager.SetVolumeSFX(0.2f);
    }

    public void PlaySFX(string nameSound, bool isLoop = false, float timeDelay = 0f)
    {
        SoundManager.PlaySFX(nameSound, isLoop, timeDelay);
    }

    //FUNCTION MUSIC
    public void ChangeSoundMusic()
    {
        // Cycles 0, 1, 2, 3, 0; e.g. at High (3) the next press gives 4, which wraps to 0 and
        // mutes music.
        levelSoundMusic++;
        if (levelSoundMusic > 3)
        {
            levelSoundMusic = 0;
        }
        ControlSoundMuic();
    }

    //FUNCTION SFX
    public void ChangeSoundSFX()
    {
        levelSoundSFX++;
        if (levelSoundSFX > 3)
        {
            levelSoundSFX = 0;
        }
        ControlSFX();
    }

    public void ControlSoundMuic()
    {
        // Level 0 mutes and sets only the label; any other level unmutes first and then sets its
        // label and volume, and a value above 3 unmutes without changing either.
        if (levelSoundMusic == 0)
        {
            txtSoundMusic.text = "Music: Off";
            MuteSoundMusic();
        }
        else
            SoundManager.MuteMusic(false);

        if (levelSoundMusic == 1)
        {
            txtSoundMusic.text = "Music: Slow";
            SetVolume20Music();
        }
        else if (levelSoundMusic == 2)
        {
            txtSoundMusic.text = "Music: Mid";
            SetVolume50Music();
        }
        else if (levelSoundMusic == 3)
        {
            txtSoundMusic.text = "Music: High";
            SetVolume100Music();
        }
        // Every call saves the level, including the restore done in startPlaySound.
        Singleton<SaveGameManager>.instance.SetOnSoudnMusic(levelSoundMusic);
    }

    public void ControlSFX()
    {
        // Follows the same scheme as ControlSoundMuic, with volumes applied to SFX.
        if (levelSoundSFX == 0)
        {
            txtSFX.text = "SFX: Off";
            MuteSFX();

        }
        else
            SoundManager.MuteSFX(false);

        if (levelSoundSFX == 1)
        {
            txtSFX.text = "SFX: Slow";
            SetVolume20SFX();
        }
        else if (levelSoundSFX == 2)
        {
            txtSFX.text = "SFX: Mid";
            SetVolume50SFX();
        }
        else if (levelSoundSFX == 3)
        {
            txtSFX.text = "SFX: High";
            SetVolume100SFX();
        }
        Singleton<SaveGameManager>.instance.SetOnSFX(levelSoundSFX);

    }
}
