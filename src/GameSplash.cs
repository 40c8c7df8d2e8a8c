/*
 * Loads the main menu scene in the background and may play a full-screen video. It lets the scene
 * activate once loading reaches 0.9.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSplash : MonoBehaviour
{
	public string videoName;
	void Start()
	{
		var operation = SceneManager.LoadSceneAsync(GameConstants.MainMenuScene);

		operation.allowSceneActivation = false;

        if (videoName != null)
        {
            Handheld.PlayFullScreenMovie(videoName, Color.black, FullScreenMovieControlMode.CancelOnInput);
        }

        StartCoroutine(showSplash(operation));

    }

    IEnumerator showSplash(AsyncOperation operation)
    {
        // Progress stops at 0.9 while activation is held back, so waiting for 1.0 would never end.
        while (operation.progress < 0.9f)
            yield return null;
        operation.allowSceneActivation = true;
    }
}
