/*
 * Loads and shows interstitial and rewarded-video ads through the Google Mobile Ads plugin. Start
 * subscribes to the shared rewarded-video instance's reward and close events, then requests one ad
 * of each kind. Each kind is requested again when its ad is closed, so a new one starts loading as
 * soon as the previous one is dismissed. The Show methods do nothing until the matching ad reports
 * it is loaded, and a reward is turned into coins through the StateManager on the same GameObject.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class Publicidad : MonoBehaviour {

    #region ATRIBUTOS

    private const string IdIntersticial = "ID_BLOQUE_INTERSTICIAL";
    private const string IdRewardVideo = "ID_BLOQUE_REWARD_VIDEO";

    private StateManager _stateManager;
    private InterstitialAd _intersticial;
    private RewardBasedVideoAd _rewardVideo;

    public static string OutputMessage { get; set; }

    #endregion

    #region FUNCIONES

    void Start () {
        _stateManager = GetComponent<StateManager>();

        _rewardVideo = RewardBasedVideoAd.Instance;
        _rewardVideo.OnAdRewarded += VideoRecompensado;
        _rewardVideo.OnAdClosed += VideoCerrado;

        PedirIntersticial();
        PedirRewardVideo();
    }

    public bool EstaListaIntersticial () {
        return _intersticial != null && _intersticial.IsLoaded();
    }

    public void PedirIntersticial () {
        // Only one interstitial object is kept: the old one is destroyed before the field points
        // at the new request.
        if (_intersticial != null) {
            _intersticial.Destroy();
        }
        _intersticial = new InterstitialAd(IdIntersticial);
        _intersticial.OnAdClosed += IntersticialCerrado;
        _intersticial.SetInAppPurchaseProcessor(new GoogleMobileAdsDemoHandler());
        _intersticial.LoadAd(new AdRequest.Builder().Build());
    }

    public void MostrarIntersticial () {
        if (EstaListaIntersticial()) {
            _intersticial.Show();
        }
    }

    public bool EstaListoRewardVideo () {
        return _rewardVideo != null && _rewardVideo.IsLoaded();
    }

    public void MostrarRewardVideo () {
        if (EstaListoRewardVideo()) {
            _rewardVideo.Show();
        }
    }

    private void PedirRewardVideo () {
        _rewardVideo.LoadAd(new AdRequest.Builder().Build(), IdRewardVideo);
    }

    // Al cerrar la intersticial se pide la siguiente y la splash continua a su destino
    private void IntersticialCerrado (object sender, EventArgs args) {
        PedirIntersticial();
        FindObjectOfType<SplashScreen>().nextScene();
    }

    private void VideoRecompensado (object sender, Reward args) {
        // The plugin's reward amount is a double and the cast truncates it to whole coins, so 2.9
        // gives 2.
        _stateManager.gameDataRef.SumarCoins((int)args.Amount);
    }

    private void VideoCerrado (object sender, EventArgs args) {
        PedirRewardVideo();
    }
    #endregion
}
