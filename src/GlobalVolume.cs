using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Keeps volume, level unlocks and music choice in statics so they survive scene loads.
/// </summary>
public class GlobalVolume : MonoBehaviour
{
    //Text that corresponds to the volume %
    public TextMeshProUGUI VolumeName;
    //Slider that corresponds the the volume
    public Slider volumeSlider;

    //The default volume upon entrance to game
    public static int volume = 50;

    //Button to switch musics
    public Button switchMusic;

    //Boolean to determine if the player has won or not (determines level selection)
    public static bool level2Unlock = false;
    public static bool level3Unlock = false;

    //Determine if music 1 is playing
    public static bool useMusic1 = true;

    //Determines if the intro music has played before, ie level 1, never again, unless game is closed then reopened
    public static bool IntroDone = true;


    //Volume starts here at 50%
    void Start()
    {
        if(switchMusic != null)
        {
            switchMusic.onClick.AddListener(switchMusicFunc);
        }

        // Leaves the slider at its own default on first entry; afterwards it restores the saved
        // volume.
        if(volume != 50 && volumeSlider != null)
        {
            volumeSlider.value = volume;
        }

        // A bool can't be null, so these checks never pass.
        if(ReferenceEquals(level2Unlock, null))
        {
            level2Unlock = false;
        }

        if(ReferenceEquals(level3Unlock, null))
        {
            level3Unlock = false;
        }
    }

    //Update the volume if the slider is moved around
    void Update()
    {
        if(volumeSlider != null && VolumeName != null)
        {
            // Slider value is cut to a whole number, so 49.9 shows as 49.
            volume = (int)volumeSlider.value;
            VolumeName.text = volume.ToString();
        }
    }

    //Switch which music is being played on the start screen
    void switchMusicFunc()
    {
        if(useMusic1)
        {
            useMusic1 = false;
        }
        else
        {
            useMusic1 = true;
        }
    }

    public void setLevel2True()
    {
        level2Unlock = true;
    }

    public void setLevel3True()
    {
        level3Unlock = true;
    }

    public void setIntroDone()
    {
        IntroDone = false;
    }

    public void resetIntroDone()
    {
        IntroDone = true;
    }
}
