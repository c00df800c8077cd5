// Stand-in for the ad dialog: ad services are not rebuilt, no ad is shown.
using UnityEngine;

public class AdmobDlg
{
    static public AdmobDlg _instance = new AdmobDlg();

    public void startInterstitialAd()
    {
        Debug.Log("AdmobDlg: interstitial ad asked for, none shown");
    }
}
