using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
#if UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
#endif
using GooglePlayGames.BasicApi.SavedGame;
using System; // DateTime and TimeSpan

public class SocialLogros : MonoBehaviour {

    #region ATRIBUTOS

    private StateManager _manager;
    public IAchievement[] _logrosAux;

    Texture2D mScreenImage;
    string mAutoSaveName = "Autosaved";
    bool mSaving = false;

    #endregion


    #region FUNCIONES

    void Start () {
        mAutoSaveName = "Autosaved";
        _manager = GetComponent<StateManager>();
        Conectar();
    }

    public void Conectar () {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        // Enable debugging output (recommended)
#if UNITY_ANDROID
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        logIn();
#endif
    }

    public bool EstaConectado () {
        bool exito = false;
#if UNITY_ANDROID
        exito = isLogIn();
#endif
        return exito;
    }

    public string Id () {
        string id = "nada";
#if UNITY_ANDROID
        id = ((PlayGamesLocalUser) Social.localUser).Email;
#endif
        return id;
    }

    public void LoadFromCloud () {
        mSaving = false;
        ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
        mAutoSaveName, // Name of the save game file
        DataSource.ReadCacheOrNetwork, // Where to look first
        SavedGame.ConflictResolutionStrategy.UseLongestPlaytime,
        (status, game) => { mSaving = false; SavedGameOpened(status, game); }); // Usar el que más tiempo de juego
    }

    public void SaveToCloud (string filename = "Autosaved") {
        if (EstaConectado()) {
            mSaving = true;
            if (filename == null) {
                // Show UI
                ((PlayGamesPlatform)Social.Active).SavedGame.ShowSelectSavedGameUI(
                "Save game progress",
                4, true, true, // NumberOfSavedGamesToShow - Maximum number of saved games to show.
                SavedGameSelected
                );
            }
            else {
                // Don't show UI
                ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
                    filename, // Name of the save game file
                    DataSource.ReadCacheOrNetwork, // Where to look first
                    SavedGame.ConflictResolutionStrategy.UseLongestPlaytime,
                    SavedGameOpened); // Usar el que más tiempo de juego
            }
        }
    }

    public void SavedGameSelected(SelectUIStatus status, ISavedGameMetadata game) {

        if (status == SelectUIStatus.SavedGameSelected) {
            string filename = game.Filename;
            if (mSaving) {
                if (filename == null || filename.Length == 0) {
                    filename = "save" + DateTime.Now.ToBinary();
                }
            }

            ((PlayGamesPlatform) Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
                filename,
                DataSource.ReadCacheOrNetwork, // Where to look first
                SavedGame.ConflictResolutionStrategy.UseLongestPlaytime,
                SavedGameOpened);
        }
    }

    public void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game) {
        if (status == SavedGameRequestStatus.Success) {
            if (mSaving) {
                byte[] pngData = (mScreenImage != null ? mScreenImage.EncodeToPNG() : null);

                byte[] data = Constantes.ToBytes(_manager.gameDataRef._datosGuardadosRef);

                TimeSpan totalPlaytime = _manager.gameDataRef._datosGuardadosRef.TotalPlayingTime;

                SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
                builder = builder
                    .WithUpdatedPlayedTime(totalPlaytime)
                    .WithUpdatedDescription("Saved Game at " + DateTime.Now);
                if (pngData != null) {
                    builder = builder.WithUpdatedPngCoverImage(pngData);
                }

                SavedGameMetadataUpdate updatedMetadata = builder.Build();

                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, data,
                    SavedGameWritten);
            }
            else {
                mAutoSaveName = game.Filename;

                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game,SavedGameLoaded);
            }
        }
    }

    public void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game) {
    }

    public void SavedGameLoaded(SavedGameRequestStatus status, byte[] data) {
        if (status == SavedGameRequestStatus.Success) {
                ProcessCloudData(data);
        }
    }

    private void ProcessCloudData(byte[] cloudData) {
        if (cloudData == null) {
            return;
        }
        
        DatosGuardados datosGuardados = Constantes.FromBytes<DatosGuardados>(cloudData);

        _manager.gameDataRef._datosGuardadosRef.UnirPartidaCon(datosGuardados);
        _manager.gameDataRef.GuardarProgreso();

        UIManager ui = GameObject.Find("Canvas").GetComponent<UIManager>();
        ui.ActualizarPremiosDeBotonesDeLaberinto();
    }

    public void CaptureScreenshot(){
        mScreenImage = new Texture2D(10, 10);
        // Read screen contents into the texture
        mScreenImage.ReadPixels(new Rect(0, 0, 10, 10), 0, 0);
        mScreenImage.Apply();
    }

    // GOOGLE PLAY
    public bool logIn () {
        bool exito = false;
        Social.localUser.Authenticate((bool success) => {
            if (success) {
                exito = true;
                if (_manager.gameDataRef.GetGuardarPartidaEnNuve()) {
                    LoadFromCloud();
                    if (_manager.gameDataRef.GetIDUsuario() == "nada") {
                        _manager.gameDataRef.SetIDUsuario(((PlayGamesLocalUser)Social.localUser).Email);
                    }
                }
            }
            else {
                exito = false;
            }
        });
        return exito;
    }

    public bool isLogIn () {

        if (Social.localUser.authenticated) {
            return true;
        }
        else {
            return false;
        }
    }

    public void signOut () {
        PlayGamesPlatform.Instance.SignOut ();
    }

    public void showAchievements () {
        Social.ShowAchievementsUI ();
    }

    public bool unlockAchievement (long valor, string idAchievement) {
        bool exito = false;
        if (isLogIn ()) {
            Social.ReportProgress (idAchievement, valor, (bool success) => {

                if (success) {
                    exito = true;
                } else {
                    exito = false;
                }
            });
        }
        return exito;
    }

    public bool incrementalAchievement (int steps, string idAchievement) {
        bool exito = false;
        if (isLogIn()) {

            PlayGamesPlatform.Instance.IncrementAchievement (idAchievement, steps, (bool success) => {

                if (success) {
                    exito = true;
                } else {
                    exito = false;
                }
            });
        }
        return exito;
    }

    public bool postScoreToSpecificLeaderboard (long score, string idMarcador) {
        bool exito = false;
        if (isLogIn()) {
            Social.ReportScore (score, idMarcador, (bool success) => {
                if (success) {

                    PlayGamesPlatform.Instance.ShowLeaderboardUI (idMarcador);
                    exito = true;
                } else {
                    exito = false;
                }
            });
        }
        return exito;
    }

    public void showSpecificLeaderboard (string idMarcador) {
        PlayGamesPlatform.Instance.ShowLeaderboardUI (idMarcador);
    }

    public void showAllLeaderboards () {
        Social.ShowLeaderboardUI ();
    }
    ////////////////////////////////////////////////////////////////

    // GAME CENTER
    public void ConectarGameCenter () {
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    void ProcessAuthentication (bool success) {
        if (success) {
            Social.LoadAchievements(ProcessLoadedAchievements);

            if (_manager.gameDataRef.GetIDUsuario() == "nada") {
                _manager.gameDataRef.SetIDUsuario(Social.localUser.id);
            }

        }
    }

    void ProcessLoadedAchievements (IAchievement[] achievements) {
        if (achievements != null && achievements.Length > 0) {
            _logrosAux = achievements;
        }

        if (_manager.gameDataRef.GetGuardarPartidaEnNuve() && achievements != null) {
            _manager.gameDataRef.ComprobarIDParaSincronizacion(Social.localUser.id, achievements);
        }
    }

    public void ReportarLogro (string logro) {
        Social.ReportProgress(logro, 100, (bool result) => {
           if (result)
                Debug.Log("Exito a reportar logro");
           else
                Debug.Log("Fallo a reportar logro");
        });
    }

    #endregion






}
