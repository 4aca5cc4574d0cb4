/*
 * Holds the player's audio sources and plays them by name. Setup copies the global sound option
 * into each source's mute flag, so it has to run again for a changed option to reach the sources.
 * Play fires one-shot pick-up sounds. SetPlaying starts or pauses the continuous fly, nitro and
 * break sounds. Both methods do nothing while sounds are off.
 */
using System.Collections.Generic;
using UnityEngine;

class PlayerSounds : ExtMonoBeh
{
    [SerializeField]
    private AudioSource _takeHelmet;
    [SerializeField]
    private AudioSource _takeCoin;
    [SerializeField]
    private AudioSource _takeUmbrella;
    [SerializeField]
    private AudioSource _takeX2;
    [SerializeField]
    private AudioSource _takeMagnet;
    [SerializeField]
    private AudioSource _takeNitro;
    [SerializeField]
    private AudioSource _takeBreak;

    [SerializeField]
    private AudioSource _fly;
    [SerializeField]
    private AudioSource _nitro;
    [SerializeField]
    private AudioSource _break;
    [SerializeField]
    private AudioSource _dodge;
    [SerializeField]
    private AudioSource _star;

    private readonly List<AudioSource> _coins = new List<AudioSource>();

    /// <summary>
    /// Reads SoundsOn when it is called; a later change to the option leaves the mute flags as they
    /// are.
    /// </summary>
    public void Setup()
    {
        _takeX2.mute = !Options.Instance.SoundsOn;
        _takeMagnet.mute = !Options.Instance.SoundsOn;
        _takeUmbrella.mute = !Options.Instance.SoundsOn;
        _takeCoin.mute = !Options.Instance.SoundsOn;
        _takeHelmet.mute = !Options.Instance.SoundsOn;
        _takeNitro.mute = !Options.Instance.SoundsOn;
        _takeBreak.mute = !Options.Instance.SoundsOn;

        _fly.mute = !Options.Instance.SoundsOn;
        _nitro.mute = !Options.Instance.SoundsOn;
        _break.mute = !Options.Instance.SoundsOn;
        _dodge.mute = !Options.Instance.SoundsOn;
        _star.mute = !Options.Instance.SoundsOn;
    }

    /// <summary>
    /// Lets coin pick-ups overlap by using clones of the coin source. It reuses the first clone
    /// that is idle, and otherwise adds a new clone while there are fewer than five. For example,
    /// three coins collected within one clip length produce three clones. A sixth coin while all
    /// five clones are still playing makes no sound. The _takeCoin source is only a template here
    /// and is never played by this path.
    /// </summary>
    private void PlayTakeCoins()
    {
        for (int i = 0; i < _coins.Count; i++)
        {
            if (!_coins[i].isPlaying)
            {
                _coins[i].Play();
                return;
            }
        }

        if (_coins.Count < 5)
        {
            var a = Helper.Clone<AudioSource>(_takeCoin.gameObject);
            _coins.Add(a);
            a.Play();
        }
    }

    /// <summary>
    /// Names outside this list are ignored. "nitro" and "break" play the pick-up sources, not the
    /// looping _nitro and _break sources.
    /// </summary>
    public void Play(string sound)
    {
        Debug.Log("Play:" + sound);
        if (!Options.Instance.SoundsOn)
        {
            return;
        }

        if (sound == "coin")
        {
            PlayTakeCoins();
        }
        else if (sound == "helmet")
        {
            _takeHelmet.Play();
        }
        else if (sound == "umbrella")
        {
            _takeUmbrella.Play();
        }
        else if (sound == "x2")
        {
            _takeX2.Play();
        }
        else if (sound == "magnite")
        {
            _takeMagnet.Play();
        }
        else if (sound == "nitro")
        {
            _takeNitro.Play();
        }
        else if (sound == "break")
        {
            _takeBreak.Play();
        }
        else if (sound == "fly")
        {
            _fly.Play();
        }
        else if (sound == "dodge")
        {
            _dodge.Play();
        }
        else if (sound == "star")
        {
            _star.Play();
        }
    }

    public void SetPlaying(string sound, bool play)
    {
        if (!Options.Instance.SoundsOn)
        {
            return;
        }

        // Uses Pause rather than Stop. The isPlaying check keeps a sound that is already running
        // from being restarted on every call.
        if (sound == "fly")
        {
            if (!play)
            {
                _fly.Pause();
            }
            else if (!_fly.isPlaying)
            {
                _fly.Play();
            }
        }
        else if (sound == "nitro")
        {
            if (!play)
            {
                _nitro.Pause();
            }
            else if (!_nitro.isPlaying)
            {
                _nitro.Play();
            }
        }
        else if (sound == "break")
        {
            if (!play)
            {
                _break.Pause();
            }
            else if (!_break.isPlaying)
            {
                _break.Play();
            }
        }
    }
}
