/*
 * Holds serializable audio preferences: on/off flags for music and sound effects plus their volume
 * levels. The constructor calls Reset, so a new instance starts with both enabled at full volume.
 */
using UnityEngine;

[System.Serializable]
public class OptionsSave
{
    private bool _music;
    private bool _sfx;
    private float _musicLevel;
    private float _sfxLevel;
    
    public OptionsSave()
    {
        Reset();
    }

    //-------------------------------------------------------
    // Variable Encapsulation
    //-------------------------------------------------------

    public bool Music
    {
        get { return _music; }
        set { _music = value; }
    }

    public bool Sfx
    {
        get { return _sfx; }
        set { _sfx = value; }
    }

    public float MusicLevel
    {
        get { return _musicLevel; }
        // Mathf.Clamp01 keeps the level within 0 to 1, so assigning 1.4 stores 1.0 and assigning
        // -0.2 stores 0.0.
        set { _musicLevel = Mathf.Clamp01(value); }
    }

    public float SfxLevel
    {
        get { return _sfxLevel; }
        set { _sfxLevel = Mathf.Clamp01(value); }
    }
    
    /// <summary>
    /// Writes the fields directly rather than through the properties.
    /// </summary>
    public void Reset()
    {
        _music = true;       
        _sfx = true;
        _musicLevel = 1.0f;
        _sfxLevel = 1.0f;
    } 
}
