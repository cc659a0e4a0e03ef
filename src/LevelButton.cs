using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : ButtonFeedback {
  
  private GameObject _lock;
  private int _levelNum;
  private bool _loaded;
  private bool _locked;
  
  // Use this for initialization
  void Start () {
    // The level number is parsed from the label text, so the label must hold a plain integer or
    // int.Parse throws.
    _levelNum = int.Parse(transform.FindChild("BtnInterior")
      .FindChild("Canvas").FindChild("LevelNum").GetComponent<Text>().text);
    _lock = transform.FindChild("Lock").gameObject;
    _loaded = false;
    _locked = true;
    base.Start();
  }
  
  // Update is called once per frame
  void Update () {
    // Saves may load after Start, so setup waits here until they exist and tries again on each
    // frame while _loaded stays false.
    if(!_loaded && SaveManager.SavesExist()) {
      InitializeButton();
    }
    base.Update();
  }
  
  /**
   * Initialize data once save file has been loaded into memory.
   */
  private void InitializeButton() {
    // A negative level number would wrap to a very large uint in this cast.
    _locked = !SaveManager.IsLevelUnlocked((uint)_levelNum);
    if(!_locked) {
      _lock.SetActive(false);
    }
    SetStars(SaveManager.GetLevelStars((uint)_levelNum));
  }
  
  /**
   * Set board stars for level button.
   */
  private void SetStars(int numStars) {
    for(int i = 1; i <= 3; i++) {
      transform.FindChild("Star" + i).gameObject.SetActive(i <= numStars);
    }
  }
  
  /**
   * Loads level on button click if unlocked.
   */
  public void LoadLevel() {
    if(!_locked) {
      MenuAudioManager.PlayButtonClick();
      SceneManager.LoadScene(_levelNum);
    }
  }
  
  /**
   * If not locked plays squish animation on cursor push.
   * Returns true if animation played, false if not.
   * Should always return false if level is locked.
   */
  public override bool Squish() {
    // A locked level returns false without calling the base animation.
    if(!_locked) {
      return base.Squish();
    }
    return false;
  }
  
}
