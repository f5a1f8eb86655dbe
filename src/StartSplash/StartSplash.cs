using Game.Common.Api.BusinessEntities;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Net;
using Game.Common.Language;
using System.Collections.Generic;
using Game.Util;
using UnityEngine;

namespace Game.StartSplash
{
    //the first scene when game starts, display the start button,
    //after clicking it preload some files(csv, asset bundles) from the server.
    public class StartSplash : MonoBehaviour
    {
        private DownloadPlugin.Download.delegates.DelegateConstants.VersionFileDownLoadError versionFileDownLoadError;
        private BELPlayerSigninLogic belPlayerSigninLogic;
        private StartBumper startBumper;
        private DownloadPlugin.Download.Manager.DownLoadManager downloadManager;
        private DownloadPlugin.Common.Download.DownLoad download;
        private Game.Common.Loading.LongDownload longLoading;
        private GameObject loadingUI;
        private GameObject longLoadingUI;
        private bool isAssetBundleLoadComplete = false;
        private GameObject LongLoadingGameObject;
        private float delta;
        /// <summary>
        /// The factory must exist before ShowStartupSplash instantiates the start bumper through
        /// it.
        /// </summary>
        private void Start()
        {
            //create GameObjectFactory
            GameObjectFactory.Create(SceneConstant.sceneContainer.pageContainer);
            //download system
            downloadManager = DownloadPlugin.Download.Manager.DownLoadManager.Instance();
            // Empties Unity's cache of downloaded asset bundles on every start, before the
            // download manager runs, so bundles cached by an earlier launch are not reused.
            Caching.CleanCache();
            ShowStartupSplash();
        }

        private System.DateTime TimeBegain;
        private System.DateTime TimeEnd;

        /// <summary>
        /// instantiate the startup splash
        /// </summary>
        private void ShowStartupSplash()
        {
            startBumper = GameObjectFactory.Instantiate("Game/StartSplash/Prefab/StartBumper", SceneConstant.sceneContainer.pageContainer).GetComponent<StartBumper>();
            // Removed again in SignInCompleteHandler on success, so a later click cannot restart
            // the flow.
            startBumper.voidDelegate += StartButtonOnClickHandler;
            startBumper.Display();
        }

        // register process ////////////////////////
        private void StartButtonOnClickHandler()
        {
            // An empty device id means the player is not registered yet. System info is sent
            // first, and GetSystemInfoFinish then opens the same loading UI and download as the
            // else branch.
            if (string.IsNullOrEmpty(Game.Util.AppSystemInfo.GetPlayerDeviceId()))
            {
                BELUpdateSystemInfoLogicBefore update = SceneConstant.coroutine.AddComponent<BELUpdateSystemInfoLogicBefore>();
                update.shortLoading      = true;
                update.functionDel       = GetSystemInfoFinish;
                update.launch            = true;
            }
            else
            {
                loadingUI = GameObjectFactory.Create("Game/Loading/Prefab/LongLoadingUI", SceneConstant.UIContainer.transform);
                StartDownload();
            }
        }

        private void GetSystemInfoFinish(bool succeed, object obj)
        {
            loadingUI = GameObjectFactory.Create("Game/Loading/Prefab/LongLoadingUI", SceneConstant.UIContainer.transform);
            StartDownload();
        }

        private void RegisterStep1Prologue()
        {
            var page = GameObjectFactory.Instantiate("Game/Prologue/Prefab/Prologue", SceneConstant.sceneContainer.pageContainer.transform).GetComponent<Game.Main.Prologue.ProloguePage>();

			// A prologue already in progress resumes at step 3 when its progress is
			// "PrologueTeamSelect" and at step 2 otherwise. A new player starts at step 1.
			if (Main.Prologue.PrologueController.getInstance().isPrologue)
			{
				if (Main.Prologue.PrologueController.getInstance().prologueProgress == "PrologueTeamSelect")
				{
					page.SetData(PrologueType.RegisterStep3);
				}
				else
				{
					page.SetData(PrologueType.RegisterStep2);
				}
			}
			else
			{
				page.SetData(PrologueType.RegisterStep1);
			}
			Object.Destroy(startBumper.gameObject);
		}
		/// <summary>
		/// when click the startbitton on startup splash,start download process
		/// 1 : check the version file from the server and download ,
		/// 2 : check the asset bundle and download, asset bundle contains some logic
		/// 3 : asset bundle load complete we will check the master data csv
		/// 4 : check the master data version ,and download master data csv from the server
		/// </summary>
		private void StartDownload()
        {
            DownloadPlugin.Download.Model.ParameterData parameterData = new DownloadPlugin.Download.Model.ParameterData();
            parameterData.ipAddress = ServiceConfig.COMMON_SERVER_IP_ADDRESS;

            //version file location url
            parameterData.versionFilePath = ServiceConfig.RESOURCES_FILE_DIR + "versionfile.csv";

            //download asset bundle directory
            parameterData.assetbundleFilePath = ServiceConfig.RESOURCES_FILE_DIR;

            // As a child of this object, the download manager is destroyed together with it.
            downloadManager.transform.SetParent(gameObject.transform);
            
            downloadManager.Init(parameterData);
            
            // All handlers must be assigned before StartDownload so that no completion, page-view
            // or error event is missed.
            downloadManager.AssetBundleDownloadComplete = AssetBundleDownloadComplete;
            downloadManager.onDownloadPageView          = DownloadPageView;
            downloadManager.onDownLoadError             = DownLoadError;
            
            downloadManager.StartDownload();
        }

        /// <summary>
        /// when the asset buddle complete,set an delegate to  the asset  Manager and then will call this callback
        /// </summary>
        /// <param name="str"></param>
        private void AssetBundleComplete(string str)
        {
            SceneConstant.coroutine.AddComponent<AssetBundleGetter>().Get(str, InitCompleteHandler);
        }

        /// <summary>
        /// the long load ui when we start downloading the file
        /// </summary>
        /// <returns></returns>
        private GameObject initAssetBundleViewLoad()
        {
            longLoadingUI = GameObjectFactory.Create("Game/Loading/Prefab/LongLoadingUI", SceneConstant.UIContainer.transform);
            return longLoadingUI;
        }
        /// <summary>
        /// when the download process  some error occurs, call this method for display error message
        /// </summary>
        /// <param name="error"></param>
        private void DownLoadError(string error, DownloadPlugin.Common.Download.DownLoad download, DownloadPlugin.Download.delegates.DelegateConstants.VersionFileDownLoadError versionFileDownLoadError)
        {
            // Kept so the OK button of the error popup can retry later.
            this.versionFileDownLoadError = versionFileDownLoadError;
            this.download = download;
            string       title      = LanguageJP.NETWORK_ERROR_DLG_TITLE;
            string       content    = LanguageJP.NETWORK_ERROR_DLG_CONTENT;
            List<ConfirmButton> list       = new List<ConfirmButton>();
            list.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, DownLoadErrorCallBack));
            PopupDlgController.Popup(title, content, list);
        }

        /// <summary>
        /// Retries the version file through its own hook when one was given. Otherwise it restarts
        /// the download that failed.
        /// </summary>
        private void DownLoadErrorCallBack()
        {
            if (versionFileDownLoadError != null)
            {
                versionFileDownLoadError();
            }
            else
            {
                download.StartDownLoad();
            }
        }

        /// <summary>
        /// when the download complete, delete the long load ui
        /// </summary>
        private void GameStart()
        {
            if (null != longLoadingUI)
            {
                Destroy(longLoadingUI);
            }
        }
        private void SoundAssetBundleComplete()
        {
            AssetBundleAudioClipFetcher assetBundleAudio = AssetBundleAudioClipFetcher.GetInstance();
            assetBundleAudio.Init();
        }

        private static void InitCompleteHandler(AssetBundle bundle) { }

        /// <summary>
        /// load asset bundle csv
        /// </summary>
        private void LoadAssetBundleCSV()
        {
            BELMasterDataLogic master = gameObject.AddComponent<BELMasterDataLogic>();
            master.functionDel = MasterDataCompleteHandler;
            master.shortLoading = false;
            master.launch = true;
        }
		/// <summary>
		/// Creates the progress screen and routes the download manager's progress reports into it.
		/// </summary>
		private void DownloadPageView()
        {
            LongLoadingGameObject = GameObjectFactory.Create("Game/Common/Prefab/LongLoading", SceneConstant.UIContainer.transform);
            longLoading = LongLoadingGameObject.GetComponent<Game.Common.Loading.LongDownload>();
            downloadManager.progressChangeCallBack = longLoading.Progress;
        }

        /// <summary>
        /// Bundles are in place, so master data CSV loading starts here. Its result arrives in
        /// MasterDataCompleteHandler, which continues the flow.
        /// </summary>
        private void AssetBundleDownloadComplete()
        {
            LoadAssetBundleCSV();
            SoundAssetBundleComplete();
        }

        /// <summary>
        /// Sign in as system user
        /// </summary>
        private void SignIn()
        {
            belPlayerSigninLogic = this.gameObject.AddComponent<BELPlayerSigninLogic>();
            belPlayerSigninLogic.functionDel = SignInCompleteHandler;
            belPlayerSigninLogic.shortLoading = false;
            belPlayerSigninLogic.launch = true;
        }

        /// <summary>
        /// The sign in completed
        /// </summary>
        /// <param name="succeed"></param>
        /// <param name="obj"></param>
        private void SignInCompleteHandler(bool succeed, object obj)
        {
            // On success the server time offset is stored and the Main scene is loaded. On failure
            // the start button is enabled again so the player can retry.
            if (succeed)
            {
                DateTimeUtil.SetTimeDifferenceSeconds();
                startBumper.voidDelegate -= StartButtonOnClickHandler;
                //SCENECHANGER
                SceneConstant.sceneController.Load(SceneEnum.Main);
            }
            else
            {
                startBumper.startButton.enabled = true;
            }
        }

		/// <summary>
		/// The master data csv downloaded and loaded
		/// </summary>
		/// <param name="succeed"></param>
		/// <param name="obj"></param>
		private void MasterDataCompleteHandler(bool succeed, object obj)
        {
            // The progress screen is removed for both outcomes. On failure the loading UI also
            // goes and the start button is enabled again.
            Destroy(LongLoadingGameObject);
            if (!succeed)
            {
                Destroy(loadingUI);
                startBumper.startButton.enabled = true;
                return;
            }
            // Still no device id here means registration is needed, so the prologue starts.
            // Otherwise the player signs in.
            PlayerData.playerUuid = AppSystemInfo.GetPlayerUuid();
            if (string.IsNullOrEmpty(AppSystemInfo.GetPlayerDeviceId()))
            {
                Destroy(loadingUI);
                Destroy(startBumper.gameObject);
                RegisterStep1Prologue();
            }
            else
            {
                SignIn();
            }
        }

        private void RegisterHandlerTest()
        {
            BELAuthLogic auth   = this.gameObject.AddComponent<BELAuthLogic>();
            auth.shortLoading   = false;
            auth.launch         = true;
            auth.playerUuid     = AppSystemInfo.GetPlayerUuid();
        }
    }
}
