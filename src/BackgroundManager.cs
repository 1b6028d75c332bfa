/*
 * Picks the visible Background from the game level, cross-fades backgrounds and switches the
 * looping ambient sound when that pick changes, and shifts a shared parallax follow target
 * sideways.
 */
using UnityEngine;

public class BackgroundManager : Singleton<BackgroundManager> {

	const int LEVELS_BACKGROUND = 15;
	const float FOLLOW_DISTANCE = 10f;
	const int BG_LAYERS = 5;
	[SerializeField]
	public Background[] backgroundPrefab;

	public Transform parallaxFollow;
	public Background[]	backgrounds;
	public Camera[]		cameras;
	public int 			activeBackground;
    public AudioSource  audioSource;

    bool audioSource1Active = true;
	
	public void Initialize(int   level)
	{
		// The level argument is unused; the index comes from GameManager, one background per 15
		// levels, wrapping around. Level 37 with three backgrounds gives 37/15 = 2, then 2 % 3 =
		// 2.
		activeBackground = Singleton<GameManager>.Instance.Level / LEVELS_BACKGROUND % backgrounds.Length ;
		backgrounds[activeBackground].ShowSprites(true);
        // Only indices 0 to 2 start a loop; any other index leaves the audio source as it is.
        switch(activeBackground){
            case 0:
                SoundManager.PlaySFXLoop(audioSource, "Floresta Viva");
                break;
            case 1:
                SoundManager.PlaySFXLoop(audioSource, "Floresta 2");
                break;
            case 2:
            SoundManager.PlaySFXLoop(audioSource, "Floresta Noite");
                break;
        }
	}

	public	void	MoveBackgroundLeft()
	{
		Vector3 position = parallaxFollow.transform.position + ( Vector3.left * FOLLOW_DISTANCE );
		parallaxFollow.transform.position = position;
	}
	public	void	MoveBackgroundRight()
	{
		Vector3 position = parallaxFollow.transform.position + ( Vector3.right * FOLLOW_DISTANCE );
		parallaxFollow.transform.position = position;
	}
	public	void	UpdateBackground( int   level )
	{
        int previous = activeBackground;
		activeBackground = Singleton<GameManager>.Instance.Level / LEVELS_BACKGROUND % backgrounds.Length ;
        // Nothing fades or restarts while the level stays inside the same 15-level band.
        if (activeBackground != previous)
        {
            backgrounds[activeBackground].Fade(true);
            backgrounds[previous].Fade(false);
	        switch(activeBackground){
		        case 0:
                    SoundManager.PlaySFXLoop(audioSource, "Floresta Viva");
			        break;
		        case 1:
                    SoundManager.PlaySFXLoop(audioSource, "Floresta 2");
			        break;
		        case 2:
                    SoundManager.PlaySFXLoop(audioSource, "Floresta Noite");
			        break;
	        }
        }
		Debug.Log( "Level: " + level + " BG: " + activeBackground);
	}
	public	void	RepositionBackground()
	{
		foreach (Background	px in backgrounds)
		{
            // Runs each background's check immediately instead of waiting for its LateUpdate
            // timer.
            px.Reposition();
		}
	}
}
