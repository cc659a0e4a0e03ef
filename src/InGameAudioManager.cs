/*
 * On Start, copies the inspector clips and two audio sources into statics, so other scripts can
 * play effects through the static methods without holding a reference. Each frame it starts or
 * stops the GameManager's music to match the saved setting and keeps the music volume in step.
 * Sound effects check the saved switch and volume at the moment they play.
 */
using UnityEngine;

public class InGameAudioManager : MonoBehaviour {

    public AudioClip goodMove;
    public AudioClip win;

    /// <summary>
    /// Whichever instance runs Start last overwrites these statics. The static play methods depend
    /// on Start having run first.
    /// </summary>
    private static AudioClip _GoodMove;
    private static AudioClip _Win;

    private static AudioSource _Player;
    private static AudioSource _MusicPlayer;

    private void Start() {

        _GoodMove = goodMove;
        _Win = win;

        _Player = gameObject.GetComponent<AudioSource>();
        _MusicPlayer = GameObject.Find("GameManager").GetComponent<AudioSource>();


    }

    private void Update() {

        if(!SaveManager.IsMusicOn()) {

            if(_MusicPlayer.isPlaying)
                _MusicPlayer.Stop();

        }
        
        if(SaveManager.IsMusicOn()) {

            if(!_MusicPlayer.isPlaying)
                _MusicPlayer.Play();

        }

        if(_MusicPlayer.isPlaying) {

            if(_MusicPlayer.volume != SaveManager.GetMusicVolume())
                _MusicPlayer.volume = SaveManager.GetMusicVolume();

        }

    }

    public static void PlayMoveSound() {

        if(SaveManager.IsSfxOn()) {

            CheckVolume();
            _Player.PlayOneShot(_GoodMove);

        }

    }

    public static void PlayWinSound() {

        if(SaveManager.IsSfxOn()) {

            CheckVolume();
            _Player.PlayOneShot(_Win);

        }

    }

    public static void CheckVolume() {
        _Player.volume = SaveManager.GetSfxVolume();
    }

}
