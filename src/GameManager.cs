/*
 * Waits for the planet game-end event, then enables a fade image and loads the end-game scene
 * three seconds later. The subscription made in Start is removed in OnDestroy, so a destroyed
 * manager is no longer called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public string endGameScene = "EndGame";
    public FadeOnCurve ImageToFadeOnTransitionOut;
    

    void Start()
    {
		PlanetData.SubscribeToGameEnd(EndGame);
    }

    void EndGame(bool _allPlanetsCleared)
    {
        // Trigger end screen
        float delayTime_ = 3.0f;
        ImageToFadeOnTransitionOut.enabled = true;
        StartCoroutine(LoadAfterTime(delayTime_));
    }

    void OnDestroy()
    {
		PlanetData.UnsubscribeFromGameEnd(EndGame);
    }
	
	IEnumerator LoadAfterTime(float _time)
    {
        yield return new WaitForSeconds(_time);
        SceneManager.LoadScene(endGameScene);
    }
}
