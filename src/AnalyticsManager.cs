/*
 * Sets a static instance and starts the Facebook SDK in Awake. If the SDK is not yet initialized,
 * it initializes it with a callback that sends an app activation event or logs the failure. If the
 * SDK is already up, it sends the activation event straight away. Start then initializes
 * GameAnalytics and sets a flag, and pause handling returns early until that flag is set.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using GameAnalyticsSDK;

public class AnalyticsManager : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so the last instance to wake is the one referenced.
    /// </summary>
    public static AnalyticsManager instance;
    private bool analyticInitialized;

    void Awake()
    {
        instance = this;
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {

    }

    IEnumerator Start()
    {
        GameAnalytics.Initialize ();
        // The flag is set only after Initialize returns, so pause events before Start are ignored.
        analyticInitialized = true;
        yield return new WaitForSeconds(1.0f);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!analyticInitialized)
        {
            return;
        }
        if (pauseStatus)
        {
        }
        else
        {
        }
    }
}
