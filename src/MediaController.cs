/*
 * Plays the full-screen opening movie with hidden controls, then loads MainScene once playback
 * returns.
 */
using UnityEngine;

public class MediaController : MonoBehaviour {    

	void Start () 
    {
        Handheld.PlayFullScreenMovie("Opening.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
        Application.LoadLevel("MainScene");
	}
}
