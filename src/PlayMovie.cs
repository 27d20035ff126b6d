/*
 * Plays the full-screen movie chosen by the static id, e.g. id 1 plays movie01.mp4, reports a
 * begin event for id 1 and end events for ids 1 and 2, then calls startGame; id must be set before
 * Play.
 */
using UnityEngine;
using System.Collections;

public class PlayMovie : MonoBehaviour
{
	public delegate void EndVideo ();

	public EndVideo startGame;

	public static int id;

	public void Play()
	{
		StartCoroutine (PlayVideo (startGame));
	}

	private IEnumerator PlayVideo(EndVideo method)
	{
		if (id == 1) {
						GameEventReport.ReportEvent ("movie1_begin");
				} 
		Handheld.PlayFullScreenMovie ("movie0" + id + ".mp4", Color.black, FullScreenMovieControlMode.Hidden);

		yield return new WaitForEndOfFrame();

		if (id == 1) {
			GameEventReport.ReportEvent ("movie1_end");
		} else if (id == 2) {
			GameEventReport.ReportEvent ("movie2_end");
		}

		if (method != null) 
		{	
			startGame();
		}
	}

	public void Test()
	{
	}
}
