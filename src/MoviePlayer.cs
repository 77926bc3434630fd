/*
 * Plays the MovieTexture on this object's material, sends its sound through AudioSource and loads
 * LevelToLoad when the movie stops or a skip key is pressed. Start throws if the material has no
 * movie texture. The quad and orthographic camera are resized every frame so the movie's width
 * fills the view for the current aspect ratio.
 */
using UnityEngine;

public class MoviePlayer : MonoBehaviour
{
    public AudioSource AudioSource;
    public Camera MainCamera;
    public RenderSettingsConfig Settings;
    public int LevelToLoad;
	public bool ShowIntroText = true;

	MovieTexture movie;

    public MoviePlayer()
    {
    }

    /// <summary>
    /// Music volume is used when it is above zero; otherwise sound volume is used.
    /// </summary>
    public static float GetMovieVolume()
    {
        if (Sound.MusicVolume > 0)
            return Sound.MusicVolume;
        return Sound.SoundVolume;
    }

    void Start()
    {
		movie = renderer.material.mainTexture as MovieTexture;

        if(movie == null)
            throw new System.Exception("Needs a movie texture assigned to the material.");

        AudioSource.clip = movie.audioClip;
        AudioSource.volume = GetMovieVolume();
        // A rolloff of 0 keeps the volume independent of the distance to the listener.
        AudioSource.rolloffFactor = 0;
        AudioSource.Play();

		movie.Play();

        Settings.CopyToRenderSettings();
        
        transform.position = new Vector3(0, 0, 30);
        CalculateLetterBoxSize();
    }

    void Update()
    {
        CalculateLetterBoxSize();

		if (Input.GetKeyDown (KeyCode.Space) 
			|| Input.GetKeyDown (KeyCode.Escape) 
			|| Input.GetKeyDown (KeyCode.Return)
			|| Input.GetKeyDown (KeyCode.KeypadEnter)
			|| !movie.isPlaying) {
			StartLevel();
		}
    }

	void StartLevel ()
	{
		if (ShowIntroText) {
			LevelIntroText.ShowIntro (LevelToLoad);
		} else {
			Application.LoadLevel (LevelToLoad);
		}
	}

    /// <summary>
    /// The quad takes the movie's pixel size. The orthographic size is half the height that matches
    /// the movie's width at the screen aspect. Example: a 1280x720 movie at 16:10 gives a view
    /// height of 800 and a size of 400, which leaves 40-unit bars above and below.
    /// </summary>
    void CalculateLetterBoxSize()
    {
        float width = movie.width;
        float height = movie.height;

        transform.localScale = new Vector3(width, height, 1);

        float viewHeight = 0;
        switch (GarlavexWidgetManager.AspectRatio)
        {
            case AspectRatio.A16_10:
                viewHeight = width / 1.6f;
                break;
            case AspectRatio.A4_3:
            default:
                viewHeight = width / 1.3333334f;
                break;
            case AspectRatio.A16_9:
                viewHeight = width / 1.7777778f;
                break;
        }

        MainCamera.orthographicSize = viewHeight / 2;
    }
}
