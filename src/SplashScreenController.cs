/*
 * Shows the splash loading screen for WaitTime seconds, then reveals the fill bar and loads scene
 * NextScene asynchronously, with Update copying the load progress into the bar. timeScale is reset
 * to 1 first because WaitForSeconds counts scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashScreenController : MonoBehaviour
{
    [Header("Scene Selection")]
    public int NextScene;

    [Header("Scene Settings")]
    public float WaitTime;


    [Header("UI Elements")] public GameObject LoadingScreen;
    public Slider fillBar;
    AsyncOperation async;
    
    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1;
        LoadingScreen.SetActive(true);
        fillBar.gameObject.SetActive(false);
       StartCoroutine(SplashWait());
    }

    
    private void Update()
    {
        if (async != null)
        {
            fillBar.value = async.progress;
            // Progress stops at 0.9 until the scene activates, so the bar is set to full there.
            if(async.progress>=0.9f)
            {
                fillBar.value = 1;
            }
        }

    }
    IEnumerator SplashWait()
    {
        yield return new WaitForSeconds(WaitTime);
        fillBar.gameObject.SetActive(true);
        StartCoroutine(NextScenePlay());

    }

    IEnumerator NextScenePlay()
    {
       
            async = SceneManager.LoadSceneAsync(NextScene);
            yield return async;
        
       
       
    }
}
