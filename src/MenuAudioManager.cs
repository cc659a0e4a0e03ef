/*
 * Plays menu button sounds through static methods and keeps the scene's music source in step with
 * the saved music settings. Start copies the inspector clips and AudioSources into static fields,
 * so PlayButtonSquish and PlayButtonClick depend on an instance having started; Update then
 * starts, stops and re-levels the music every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuAudioManager : MonoBehaviour {
    
    public AudioClip buttonSquish;
    public AudioClip buttonClick;

    private static AudioClip _ButtonSquish;
    private static AudioClip _ButtonClick;
    private static AudioSource _Player;
    private static AudioSource _MusicPlayer;
    
	// Use this for initialization
	void Start () {
        _ButtonSquish = buttonSquish;
        _ButtonClick = buttonClick;
        _Player = GetComponent<AudioSource>();
        // need different gameobjects for levels/menus
        if(SceneManager.GetActiveScene().buildIndex == 0) {
            _MusicPlayer = GameObject.Find("MainMenuManager").GetComponent<AudioSource>();
        } else {
            _MusicPlayer = GameObject.Find("GameManager").GetComponent<AudioSource>();
        }
    }
	
	// Update is called once per frame
	void Update () {
        if(!SaveManager.IsMusicOn() && _MusicPlayer.isPlaying) {
            _MusicPlayer.Stop();
        } else if (SaveManager.IsMusicOn() && !_MusicPlayer.isPlaying) {
            _MusicPlayer.Play();
        }
        // Volume is only synced while music plays; a stopped source keeps its old volume until it
        // is restarted.
        if(_MusicPlayer.isPlaying) {
            if(_MusicPlayer.volume != SaveManager.GetMusicVolume())
                _MusicPlayer.volume = SaveManager.GetMusicVolume();
        }
    }
    
    /**
     * Played when button squish animation is true.
     * Uses _ButtonSquish AudioClip.
     */
    public static void PlayButtonSquish() {
        if(SaveManager.IsSfxOn()) {
            // The shared source's volume is set before each one-shot, so the latest saved SFX
            // volume applies to that sound.
            _Player.volume = SaveManager.GetSfxVolume();
            _Player.PlayOneShot(_ButtonSquish);
        }
    }
    
    /**
     * Played when a button is pressed.
     * Uses _ButtonClick AudioClip.
     */
    public static void PlayButtonClick() {
        if(SaveManager.IsSfxOn()) {
            _Player.volume = SaveManager.GetSfxVolume();
            _Player.PlayOneShot(_ButtonClick);
        }
    }
}
