/*
 * Each instance adds itself to a shared static count on Start and stores its own AdController in a
 * static field that any later instance overwrites.
 */
using UnityEngine;

public class BannerObject : MonoBehaviour {

    //バナーViewの数
    public static int bannerviewCount=0;

	public static Cross.Android.Ad.AdController  controller;
    private GoogleMobileAds.Api.BannerView bannerView;

    void Start()
    {
        //使用中の総数
        bannerviewCount++;
		controller = this.gameObject.GetComponent<Cross.Android.Ad.AdController>();
    }
}
