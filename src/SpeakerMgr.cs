/*
 * Plays sound effects through one shared AudioSource on a singleton, with clips for several games.
 * Each play method fires its clip as a one-shot only when effects are enabled. The effect and
 * music switches are read from RecordMgr config in Start and default to on; setting either through
 * its property writes it straight back as "1" or "0". The catch-cup scripts pass their own clip
 * fields to PlayCatchCupEffect instead of having one method per sound.
 */
using UnityEngine;
using XFramework;

public class SpeakerMgr : XMonoSingleton<SpeakerMgr>
{
    /// <summary>
    /// PlayOneShot lets effects overlap on this single source instead of cutting each other off.
    /// </summary>
    public AudioSource _globalAs;
    /// <summary>
    /// Both flags start false until Start reads the config, so effects requested before then are
    /// dropped.
    /// </summary>
    private bool _isPlayEffect = false;
    private bool _isPlayMusic = false;

    public AudioClip _audioBtn;
    public AudioClip _audioBall;
    public AudioClip _audioGetBall;
    public AudioClip _audioGetLine;
    public AudioClip _audioCheer;
    public AudioClip _audioGameOver;

    public AudioClip _rbgBounce;
    public AudioClip _rbgShoot;
    public AudioClip _rbgDestroy;
    public AudioClip _rbgExpand;
    public AudioClip _rbgFailed;

    //catch cup
    public AudioClip _catchCupBallCollision;
    public AudioClip _catchCupBallInCup;
    public AudioClip _catchCupCupUp;
    public AudioClip _catchCupCupDown;
    public AudioClip _catchCupComboOn;
    public AudioClip _catchCupComboOff;

    //1010
    public AudioClip _1010Detection;
    public AudioClip _1010Down;
    public AudioClip _1010Lose;

    /// <summary>
    /// Setting this saves it at once under the key "effect"; reading it returns the cached flag.
    /// </summary>
    public bool IsEffectOpen
    {
        set
        {
            _isPlayEffect = value;
            XSingleton<RecordMgr>.Instance.WriteConfig("effect", _isPlayEffect ? "1" : "0");
        }
        get
        {
            return _isPlayEffect;
        }
    }

    /// <summary>
    /// Only stores and saves the music choice under "music"; no method in this class plays music.
    /// </summary>
    public bool IsMusicOpen
    {
        set
        {
            _isPlayMusic = value;
            XSingleton<RecordMgr>.Instance.WriteConfig("music", _isPlayMusic ? "1" : "0");
        }
        get
        {
            return _isPlayMusic;
        }
    }

    void Start()
    {
        // Any stored value above 0 counts as on; a missing key reads as 1, so both switches start
        // enabled.
        _isPlayEffect = XSingleton<RecordMgr>.Instance.ReadIntConfig("effect", 1) > 0;
        _isPlayMusic = XSingleton<RecordMgr>.Instance.ReadIntConfig("music", 1) > 0;
    }

    public void PlayEffectBtn()
    {
        if (!IsEffectOpen)
        {
            return;
        }
        _globalAs.PlayOneShot(_audioBtn);
    }

    public void PlayEffectBall()
    {
        if (!IsEffectOpen)
        {
            return;
        }
        _globalAs.PlayOneShot(_audioBall);
    }

    public void PlayEffectGetBall()
    {
        if (!IsEffectOpen)
        {
            return;
        }
        _globalAs.PlayOneShot(_audioGetBall);
    }

    public void PlayEffectGetLine()
    {
        if (!IsEffectOpen)
        {
            return;
        }
        // This clip plays at half volume; the other effects use full volume.
        _globalAs.PlayOneShot(_audioGetLine, 0.5f);
    }

    public void PlayEffectCheer()
    {
        if (!IsEffectOpen)
        {
            return;
        }
        _globalAs.PlayOneShot(_audioCheer);
    }

    public void PlayEffectGameOver()
    {
        if (!IsEffectOpen)
        {
            return;
        }
        _globalAs.PlayOneShot(_audioGameOver);
    }

    public void PlayRBGEffectBounce()
    {
        if (!IsEffectOpen)
        {
            return;
        }
        _globalAs.PlayOneShot(_rbgBounce);
    }

    public void PlayRBGEffectExpand()
    {
        if (!IsEffectOpen)
        {
            return;
        }
        _globalAs.PlayOneShot(_rbgExpand);
    }
    public void PlayRBGEffectShoot()
    {
        if (!IsEffectOpen)
        {
            return;
        }
        _globalAs.PlayOneShot(_rbgShoot);
    }
    public void PlayRBGEffectFailed()
    {
        if (!IsEffectOpen)
        {
            return;
        }
        _globalAs.PlayOneShot(_rbgFailed);
    }
    public void PlayRBGEffectDestroy()
    {
        if (!IsEffectOpen)
        {
            return;
        }
        _globalAs.PlayOneShot(_rbgDestroy);
    }

    //1010
    public void Play1010Detection()
    {
        if (!IsEffectOpen)
        {
            return;
        }
        _globalAs.PlayOneShot(_1010Detection);
    }

    public void Play1010Down()
    {
        if (!IsEffectOpen)
        {
            return;
        }
        _globalAs.PlayOneShot(_1010Down);
    }

    public void Play1010Lose()
    {
        if (!IsEffectOpen)
        {
            return;
        }
        _globalAs.PlayOneShot(_1010Lose);
    }

    //catchCup
    public void PlayCatchCupEffect(AudioClip audioClip)
    {
        if(!IsEffectOpen)
        {
            return;
        }
        _globalAs.PlayOneShot(audioClip);
    }
}
