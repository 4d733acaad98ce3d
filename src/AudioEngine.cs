/*
 * Routes all game sound through one AudioMixer, with background music on one mixer group and short
 * effects on another. Both groups come from the two AudioSources already on the object. Awake
 * reads the saved mute flags; Start builds the effect sources, loads their clips, applies the
 * flags and starts the music. Other scripts reach it through StateManager and call the Reproducir
 * methods for single effects, the Activar/Desactivar pairs to mute or unmute a group, and the
 * Background and Timer methods to pause or loop. ReproducirBackground reschedules itself, so the
 * music keeps cycling through three tracks.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioEngine : MonoBehaviour
{
    AudioMixer _audioMixer;

    AudioMixerGroup _grupoBackground;
    AudioMixerGroup _grupoEFX;

    AudioSource _audioSourceBackgroundMusic;

    AudioSource _audioSourceBotonMenu;
    AudioSource _audioSourceGameOver;
    AudioSource _audioSourceVictoria;
    AudioSource _audioSourceMenuRoll;
    AudioSource _audioSourceFoto;
    AudioSource _audioSourceMenuAbriendo;
    AudioSource _audioSourceMenuCerrando;
    AudioSource _audioRelojTimer;
    AudioSource _cajaRegistradora;

    AudioClip[] _audioClipBackMusics;
    int _indiceDeBackground;

    public int _musicaOffOn;
    public int _efxOffOn;


	private void Awake()
	{
		// A value of 1 means the player turned music off. PlayerPrefs.GetInt returns 0 for a
		// missing key, so a first run starts with sound on.
		_musicaOffOn = PlayerPrefs.GetInt ("musica");
		_efxOffOn = PlayerPrefs.GetInt ("efx");
	}
	void Start()
    {
        _indiceDeBackground = 0;


        // The object must already carry at least two AudioSources. Index 0 plays music and index 1
        // plays the menu button, and their output groups define the mixer and both groups that
        // every later source uses.
        AudioSource[] audioSources = GetComponents<AudioSource>();
        _audioSourceBackgroundMusic = audioSources[0];
        _audioMixer = _audioSourceBackgroundMusic.outputAudioMixerGroup.audioMixer;
        _grupoBackground = _audioSourceBackgroundMusic.outputAudioMixerGroup;

        _audioSourceBotonMenu = audioSources[1];
        _grupoEFX = _audioSourceBotonMenu.outputAudioMixerGroup;
        // The remaining effect sources are created here and routed to the effects group, so muting
        // VolEFX silences them too. playOnAwake is off so that they sound only when a Reproducir
        // method is called.
        _audioSourceGameOver = gameObject.AddComponent<AudioSource>();
        _audioSourceGameOver.playOnAwake = false;
        _audioSourceGameOver.outputAudioMixerGroup = _grupoEFX;
        _audioSourceVictoria = gameObject.AddComponent<AudioSource>();
        _audioSourceVictoria.playOnAwake = false;
        _audioSourceVictoria.outputAudioMixerGroup = _grupoEFX;
        _audioSourceMenuRoll = gameObject.AddComponent<AudioSource>();
        _audioSourceMenuRoll.playOnAwake = false;
        _audioSourceMenuRoll.outputAudioMixerGroup = _grupoEFX;
        _audioSourceFoto = gameObject.AddComponent<AudioSource>();
        _audioSourceFoto.playOnAwake = false;
        _audioSourceFoto.outputAudioMixerGroup = _grupoEFX;
        _audioSourceMenuAbriendo = gameObject.AddComponent<AudioSource>();
        _audioSourceMenuAbriendo.playOnAwake = false;
        _audioSourceMenuAbriendo.outputAudioMixerGroup = _grupoEFX;
        _audioSourceMenuCerrando = gameObject.AddComponent<AudioSource>();
        _audioSourceMenuCerrando.playOnAwake = false;
        _audioSourceMenuCerrando.outputAudioMixerGroup = _grupoEFX;
        _cajaRegistradora = gameObject.AddComponent<AudioSource>();
        _cajaRegistradora.playOnAwake = false;
        _cajaRegistradora.outputAudioMixerGroup = _grupoEFX;
        _audioRelojTimer = gameObject.AddComponent<AudioSource>();
        _audioRelojTimer.playOnAwake = false;
        _audioRelojTimer.outputAudioMixerGroup = _grupoEFX;
        // The clock tick repeats until DetenerTimer stops it, at 0.6 of full volume.
        _audioRelojTimer.loop = true;
        _audioRelojTimer.volume = 0.6f;

        // Clips can be assigned only after every source exists, and the background list must be
        // filled before ReproducirBackground indexes into it.
        AsignarClipsAAudioSource();
        RellenarAudioClipsBackgrounds();

        // COn MusicaOffOn y efxOffOn controlo los intentos de tener el sonido puesto o quitado
        if (_musicaOffOn == 1)
        {
            DesactivarMusica();
        }
        if (_efxOffOn == 1)
        {
            DesactivarEFX();
        }
        ReproducirBackground();
    }

    public void DesactivarMusica()
    {
        // Setting the exposed mixer parameter to -80 dB is used as silence. ActivarMusica restores
        // -18 dB rather than 0, so music sits below the effects.
        _audioMixer.SetFloat("VolBackground", -80);
    }

    public void ActivarMusica()
    {
        _audioMixer.SetFloat("VolBackground", -18);
    }

    public void DesactivarEFX()
    {
        _audioMixer.SetFloat("VolEFX", -80);
    }

    public void ActivarEFX()
    {
        _audioMixer.SetFloat("VolEFX", 0);
    }

    private void ReproducirBackground()
    {
        if (_audioSourceBackgroundMusic.isPlaying)
        {
            _audioSourceBackgroundMusic.Stop();
        }
        // This picks the current track, then advances the index and wraps it at 3, the length of
        // the list. For example, at index 2 MagicBox plays and the next call starts again at 0.
        _audioSourceBackgroundMusic.clip = _audioClipBackMusics[_indiceDeBackground];
        _indiceDeBackground++;
        if (_indiceDeBackground >= 3)
        {
            _indiceDeBackground = 0;
        }
        _audioSourceBackgroundMusic.Play();
        // The next track is scheduled one second after this clip ends, so the tracks chain
        // indefinitely. Pausing or muting does not cancel this pending Invoke.
        Invoke("ReproducirBackground", _audioSourceBackgroundMusic.clip.length + 1f);
    }

    private void RellenarAudioClipsBackgrounds()
    {
        _audioClipBackMusics = new[]
         {
            Resources.Load<AudioClip>("Audio/EnterTheVoid"),
            Resources.Load<AudioClip>("Audio/DanceOfGhosts"),
            Resources.Load<AudioClip>("Audio/MagicBox"),
        };
    }

    private void AsignarClipsAAudioSource()
    {
        _audioSourceBotonMenu.clip = Resources.Load<AudioClip>("Audio/GameNotification81");
        _audioSourceGameOver.clip = Resources.Load<AudioClip>("Audio/Gameover2");
        _audioSourceVictoria.clip = Resources.Load<AudioClip>("Audio/Congrats");
        _audioSourceMenuRoll.clip = Resources.Load<AudioClip>("Audio/JapaneseButton1");
        // A pitch of 2 plays this clip at double speed.
        _audioSourceMenuRoll.pitch = 2f;
        _audioSourceFoto.clip = Resources.Load<AudioClip>("Audio/Foto");
        _audioSourceMenuAbriendo.clip = Resources.Load<AudioClip>("Audio/Negativelowtonex2");
        _audioSourceMenuCerrando.clip = Resources.Load<AudioClip>("Audio/RunCounterOneShot3");
        _audioRelojTimer.clip = Resources.Load<AudioClip>("Audio/TimerLoop2");
        _cajaRegistradora.clip = Resources.Load<AudioClip>("Audio/CajaRegistradora");
    }

    public void BackgroundPausar()
    {
        if (_audioSourceBackgroundMusic.isPlaying)
        {
            // Pause keeps the play position, so BackgroundReanudar continues the same track from
            // where it stopped.
            _audioSourceBackgroundMusic.Pause();
        }
    }

    public void BackgroundReanudar()
    {
        if (!_audioSourceBackgroundMusic.isPlaying)
        {
            _audioSourceBackgroundMusic.Play();
        }
    }

    public void ReproducirTimer()
    {
        if (_audioRelojTimer.isPlaying)
        {
            // Stopping first makes a repeated call restart the loop from its beginning.
            _audioRelojTimer.Stop();
        }
        _audioRelojTimer.Play();
    }

    public void DetenerTimer()
    {
        if (_audioRelojTimer.isPlaying)
        {
            _audioRelojTimer.Stop();
        }
    }

    public void ReproducirSonidoBotonMenu()
    {
        _audioSourceBotonMenu.Play();
    }

    public void ReproducirSonidoGameOver()
    {
        _audioSourceGameOver.Play();
    }

    public void ReproducirSonidoVictoria()
    {
        _audioSourceVictoria.Play();
    }

    public void ReproducirSonidoMenuRoll()
    {
        _audioSourceMenuRoll.Play();
    }

    public void ReproducirSonidoFoto()
    {
        _audioSourceFoto.Play();
    }

    public void ReproducirSonidoMenuAbriendo()
    {
        _audioSourceMenuAbriendo.Play();
    }

    public void ReproducirSonidoMenuCerrando()
    {
        _audioSourceMenuCerrando.Play();
    }

    public void ReproducirCajaRegistradora()
    {
        _cajaRegistradora.Play();
    }
}
