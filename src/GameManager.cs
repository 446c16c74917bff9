/*
 * Registers the most recently awakened instance as the static accessor and, two seconds after
 * Start, asks the ads helper to show a banner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    private static GameManager _instance;
    /// <summary>
    /// This stays null until some instance's Awake has run.
    /// </summary>
    public static GameManager Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        StartCoroutine(ShowBannerOnStart());
    }

    IEnumerator ShowBannerOnStart()
    {
        yield return new WaitForSeconds(2f);
        UPLTVAdsHelper.Instance.ShowBannerAds();
    }

    void Update()
    {

    }
}
