/*
 * Base MonoBehaviour for the server calls in these files: a subclass builds a JSON body in
 * SendAPIRequest and passes it to the generic SendAPIRequest<T>, which posts it through a
 * Networker coroutine and shows a loading indicator. HttpResponse receives the result, removes the
 * indicator, routes it to UnityApiSucceed, UnityApiError or UnityHttpError, and then stores any
 * returned access token in PlayerSenceData. UnityApiSucceed answers known server system codes with
 * popups, restarts or a resend, and otherwise hands the reply to the subclass's
 * UpdateLocalDataAndCallDelegateFunction. The static apiIsOver flag is shared by all instances, so
 * only one request is in flight at a time.
 */
using System.Collections.Generic;
using System;

using UnityEngine;
using Game.Common.Net;
using Game.Common.Api.Model;
using Game.Common.Popup;
using LitJson;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Scene;
using Game.Common.Data;
using Game.Manager;
using Game.Common.Delegate;
using Game.Common.Util;
using Game.Common.Language;
using Game.Common.Loading;
using Game.Common.GlobalData;
using Game.Common.Sound;
using Game.DownloadPlugin.Download.Manager;
using Game.Common.ConstDef;

namespace Game.Common.Api.BusinessEntities
{
    public abstract class BELGeneralAPILogic : MonoBehaviour
    {
        public delegate void FunctionDel(bool succeed, object obj);
        public delegate void ErrorPopupCallBackFunc();

        /// <summary>
        /// This flag is static and shared by all instances. While one network-error popup is open,
        /// further AccessError calls from any request show nothing until that popup's OK button
        /// runs ErrorHandler.
        /// </summary>
        public static bool isShowErrorPopUp = false;

        /// <summary>
        /// Setting this to true makes the next Update send the request once. It is cleared before
        /// sending, so later frames do not send again.
        /// </summary>
        public bool launch = false;
        /// <summary>
        /// longLoading takes precedence over shortLoading both when the indicator is created and
        /// when it is disposed. Keep both values unchanged between send and response so the
        /// matching manager is disposed.
        /// </summary>
        public bool longLoading = false;
		public bool showPopupAtLayer = true;
        public bool shortLoading = true;
		public bool needLoadingView = true;
        /// <summary>
        /// When false, a failed request queues this component for destruction instead of keeping it
        /// for a retry, and a server error code goes to OtherError rather than to the retry popup.
        /// </summary>
        public bool needResent      = true;
        public bool usesGenericErrorPopup = true;           //genericErrorPopupを使う

        /// <summary>
        /// Subclasses call this with the success flag and the raw response object. Some subclasses,
        /// such as BELPlayerSigninLogic, invoke it directly, so assign it before the request is
        /// sent.
        /// </summary>
        public FunctionDel functionDel;
        public ErrorPopupCallBackFunc errorCallBack;


        /// <summary>
        /// Endpoint and body of the last send, reused unchanged by both ReSendRequest overloads.
        /// </summary>
        private string json;
        private string url;

        /// <summary>
        /// Global single-flight gate: it is false from a send until that send's response arrives. A
        /// send attempted in the meantime returns without posting, without showing a loader and
        /// without calling any delegate.
        /// </summary>
        public static bool apiIsOver = true;

        protected BELGeneralAPILogic() : base()
        {

        }

        public abstract void SendAPIRequest();

        public abstract void UpdateLocalDataAndCallDelegateFunction(object obj);

        private void Start()
        {

        }

        private void Update()
        {
            if (launch)
            {
                launch = false;
                if(needLoadingView)
                {
                }

                SendAPIRequest();
            }
        }

        protected void SendAPIRequest<T>(string apiUrl, string parameterJson) where T : Response
        {
            if(apiIsOver == false){
                return;
            }
            apiIsOver = false;
            this.url = apiUrl;
            this.json = parameterJson;

			// The endpoint fills the {0} slot of BUSINESS_SERVER_STRING. System code 210 can
			// rewrite that string, so sends made after it go to the new host.
			StartCoroutine(Networker.Post<T>( string.Format(ServiceConfig.BUSINESS_SERVER_STRING, apiUrl), parameterJson, HttpResponse ) );


            if(longLoading)
            {
                LongLoadingManager.Create();
            }
            else if(shortLoading)
            {
                ShortLoadingManager.Create();
            }
        }

        protected void HttpResponse(object obj, string status)
        {
            // The gate is reopened before any handler runs, so a resend issued from the handlers
            // below is not dropped.
            apiIsOver = true;
            if(longLoading)
            {
                LongLoadingManager.Dispose();
            }
            else if(shortLoading)
            {
                ShortLoadingManager.Dispose();
            }

            // A response with status OK and a null code counts as success. A non-null code means
            // the server reported an application error.
            if (status.Equals(Networker.OK))
            {
                Response response = obj as Response;
                if(response.code == null)
                {
                    UnityApiSucceed(obj);
                }
                else
                {
                    UnityApiError(response);
                }
            }
            else
            {
                UnityHttpError(obj);
            }
            
            // アクセストークン を静的変数として取っておく
            PlayerSignInResponse singInRes = obj as PlayerSignInResponse;
            // The token is captured after the handlers have run and is taken from either response
            // type. A null token becomes an empty string, and any other object type leaves the
            // stored token unchanged.
            BELResponse belRes = obj as BELResponse;
            if( belRes != null ) {
                PlayerSenceData.accessToken = ( belRes.SYSTEM_INFO.access_token == null ) ? String.Empty : belRes.SYSTEM_INFO.access_token ;
            }
            else if ( singInRes != null ) {
                PlayerSenceData.accessToken = ( singInRes.SYSTEM_INFO.access_token == null ) ? String.Empty : singInRes.SYSTEM_INFO.access_token ;
            }

        }

        private void UnityApiSucceed(object obj)
        {
            int systemCode = SystemCode(obj);
            // NewsManager sees every successful reply before the checks below, including replies
            // that end in a popup or a redirect.
            Manager.NewsManager.UpdateDisplayeTime(obj);
            // 終了したマスタを受け取った場合 
            if( IsEventExpire(obj) ) {
                // An event_status of 1 on a BELResponse sends the player to the my-page flow. It
                // skips both the system-code handling and the subclass callback.
                Game.Common.Util.EventExpireDetectiveManager.CreateMyPage();
                return;
            }

            // Each recognised system code ends in a popup or a resend, and the subclass callback
            // is not called. Only an unrecognised code reaches the final else, including 0 when
            // obj is neither response type.
            if(systemCode == 209) {
                
                string updateTitle = Game.Common.Language.LanguageJP.APP_UPDATE_TITLE;
                string updateContent = Game.Common.Language.LanguageJP.APP_UPDATE_CONTENT;
                List<ConfirmButton> btns = new List<ConfirmButton>();
                btns.Add( new ConfirmButton(ConfirmButtonType.YesBtn,
                    Game.Common.Language.LanguageJP.OK_BTN,
                    Game.Common.Util.AppManager.GetInstance().OpenAppStore,
                    true,true) );
                PopupDlgController.Popup( updateTitle, updateContent, btns, false );
                
            } else if(systemCode == 210) {

				ServiceConfig.COMMON_SERVER_IP_ADDRESS = "https://" + SystemReview(obj);
                ServiceConfig.BUSINESS_SERVER_STRING = ServiceConfig.COMMON_SERVER_IP_ADDRESS + "{0}";
                Constants.isCode210 = true;
                ReSendRequest(obj);
            } else if(systemCode == 211) {

                string tinTitle = Game.Common.Language.LanguageJP.SYNCHRONIZE_TITLE;
                string tinContent = Game.Common.Language.LanguageJP.SYNCHRONIZE_CONTENT;
                List<ConfirmButton> btns = new List<ConfirmButton>();
                btns.Add( new ConfirmButton(ConfirmButtonType.YesBtn,
                    Game.Common.Language.LanguageJP.OK_BTN,
                    RestartApp,
                    true,true) );
                PopupDlgController.Popup( tinTitle, tinContent, btns, false );               
            } else if(systemCode == 205) {

                string rinTitle = Game.Common.Language.LanguageJP.RESOURCE_UPDATE_TITLE;
                string rinContent = Game.Common.Language.LanguageJP.RESOURCE_UPDATE_CONTENT;
                List<ConfirmButton> btns = new List<ConfirmButton>();
                btns.Add( new ConfirmButton(ConfirmButtonType.YesBtn,
                    Game.Common.Language.LanguageJP.OK_BTN,
                    Error205,
                    true,true) );
                PopupDlgController.Popup( rinTitle, rinContent, btns, false );

            } else if(systemCode == 208) {// data migration

                string rinTitle = Game.Common.Language.LanguageJP.MIGRATION_TITLE;
                string rinContent = Game.Common.Language.LanguageJP.MIGRATION_CONTENT;
                List<ConfirmButton> btns = new List<ConfirmButton>();
                btns.Add( new ConfirmButton(ConfirmButtonType.YesBtn,
                    Game.Common.Language.LanguageJP.OK_BTN,
                    RestartApp,
                    true,true) );
                PopupDlgController.Popup( rinTitle, rinContent, btns, false );

            }else if(systemCode == 511){
                
                SystemCode511(obj);

            }else if(systemCode == 406){
                
                string rinTitle = Game.Common.Language.LanguageJP.LOGIN_TIMEOUT_TITILE;
                string rinContent = Game.Common.Language.LanguageJP.LOGIN_TIMEOUT_CONTENT;
                List<ConfirmButton> btns = new List<ConfirmButton>();
                btns.Add( new ConfirmButton(ConfirmButtonType.YesBtn,
                    Game.Common.Language.LanguageJP.OK_BTN,
                    RestartApp,
                    true,true) );
                PopupDlgController.Popup( rinTitle, rinContent, btns, false );
                
            }else {
                // Unity's Destroy only removes the component at the end of the frame, so the
                // callback on the next line still runs on this instance.
                Destroy(this);
                this.UpdateLocalDataAndCallDelegateFunction(obj);
            }

        }

        /// <summary>
        /// Reads the maintenance title and description from whichever response type arrived; with
        /// neither type, the popup shows empty strings. OK resends the stored request, so the popup
        /// appears again each time the server answers 511.
        /// </summary>
        private void SystemCode511(object obj)
        {
            var title = string.Empty;
            var message = string.Empty;
            PlayerSignInResponse singInRes = obj as PlayerSignInResponse;
            BELResponse belRes = obj as BELResponse;
            if(singInRes != null)
            {
                title = singInRes.API_INFO.maintenance_info.title;
                message = singInRes.API_INFO.maintenance_info.description;
            }
            else if(belRes != null)
            {
                title = belRes.API_INFO.maintenance_info.title;
                message = belRes.API_INFO.maintenance_info.description;
            }

            string rinTitle = title;
            string rinContent = message;
            List<ConfirmButton> btns = new List<ConfirmButton>();
            btns.Add( new ConfirmButton(ConfirmButtonType.YesBtn,
                                        Game.Common.Language.LanguageJP.OK_BTN,
                                        ReSendRequest,
                                        true,true) );
            PopupDlgController.Popup( rinTitle, rinContent, btns, false );
        }



        private void UnityHttpError(object obj){
            // With needResent false the component is queued for destruction, yet the status below
            // is still parsed and a popup is still shown.
            if(!needResent){
                Destroy(this);
            }
            // The first space-separated token of the error object's text is taken as the status.
            // For example, text beginning "404 " yields "404", which takes the network-error popup
            // path; any other token is shown through OtherError.
            string[] str = obj.ToString().Split(' ');

            switch(str[0])
            {
            case "400":
            case "401":
            case "403":
            case "404":
            case "406":
            case "408":
            case "500":
            case "501":
            case "503":
            case "504":
                this.AccessError();
                break;
            default:
                OtherError(str[0]);
                break;
            }            

        }


        /// <summary>
        /// Popup buttons use this parameterless form. It resends the stored request unless the
        /// endpoint is a systeminfo call, and picks PlayerSignInResponse when the endpoint contains
        /// "signin".
        /// </summary>
        private void ReSendRequest()
        {
            if( url.Contains("systeminfo")) { return;}
            if(url.Contains("signin") ){
                SendAPIRequest<PlayerSignInResponse>(url, json);
            }else{
                SendAPIRequest<BELResponse>(url, json);
            }
        }

        /// <summary>
        /// Used for system code 210: a systeminfo reply is handed to the subclass instead of being
        /// resent.
        /// </summary>
        private void ReSendRequest(object obj)
        {
            if(url.Contains("systeminfo")){
                this.UpdateLocalDataAndCallDelegateFunction(obj);
                return;
            }
            if(url.Contains("signin") ){
                SendAPIRequest<PlayerSignInResponse>(url, json);
            }else{
                SendAPIRequest<BELResponse>(url, json);
            }
        }


        private void ErrorHandler()
        {
            // The shared flag is cleared first so that a failure on the retry can open a new
            // popup.
            isShowErrorPopUp = false;
            ReSendRequest();
        }



		/// <summary>
		/// Deletes both local resource-version CSV files before restarting the game.
		/// </summary>
		protected virtual void Error205()
		{
			FileManager.DeleteFile( FileManager.PathFormat( "ResFileVersionInfo.csv" ) );
			FileManager.DeleteFile( FileManager.PathFormat( "ResFileVersionInfoNew.csv" ) );
            Game.Common.Scene.SceneConstant.gameStartup.Restart();
		}


        protected virtual void RestartApp()
        {
            Game.Common.Scene.SceneConstant.gameStartup.Restart();
        }

        protected virtual void AccessError()
        {
            // Showing the popup sets the shared flag, so concurrent failures produce a single
            // popup, and its OK button triggers the retry.
            if ( isShowErrorPopUp == false ) {
                string errorTitle = Game.Common.Language.LanguageJP.NETWORK_ERROR_DLG_TITLE;
                string errorContent = Game.Common.Language.LanguageJP.NETWORK_ERROR_DLG_CONTENT;
                List<ConfirmButton> errorBtns = new List<ConfirmButton>();
                errorBtns.Add( new ConfirmButton(ConfirmButtonType.YesBtn,
                    Game.Common.Language.LanguageJP.OK_BTN,
                    ErrorHandler,
                    true,true) );
                PopupDlgController.Popup( errorTitle, errorContent, errorBtns, false );
                isShowErrorPopUp = true;
            }
        }

        protected virtual void Error401()
        {

        }

        protected virtual void Error403()
        {

        }

        protected virtual void Error404()
        {
        }

        protected virtual void Error404PopupCallback()
        {}
		
        protected virtual void Error406()
        {

        }

        protected virtual void Error408()
        {
        }

        protected virtual void Error408PopupCallback()
        {}

        protected virtual void Error504()
        {
        }

        protected virtual void Error504PopupCallback()
        {}

        /**
     * メンテナンス
     */
        private void Maintenance()
        {
        }

        private void CloseMaintenance()
        {
        }

        /// <summary>
        /// その他のエラー
        /// </summary>
        protected virtual void OtherError(object errorMsg)
        {
            // errorMsg is formatted into COMMON_ERROR_CONTENT. The OK button has no callback, so
            // no retry follows.
            string popupTitle = Game.Common.Language.LanguageJP.COMMON_ERROR_TITLE;
            string popupContent = string.Format(Game.Common.Language.LanguageJP.COMMON_ERROR_CONTENT, errorMsg.ToString() );
            List<ConfirmButton> btns = new List<ConfirmButton>();
            btns.Add( new ConfirmButton(ConfirmButtonType.YesBtn,
                LanguageJP.OK_BTN,
                null,
                true,true) );
            PopupDlgController.Popup( popupTitle, popupContent, btns, false );
            if(!needResent){
                Destroy(this);
            }
        }

        /// <summary>
        /// アプリ側のエラー
        /// </summary>
        private void UnityApiError(Response response)
        {
            // Without resend, the server's code is shown through OtherError, which also queues
            // Destroy again. With resend, the shared retry popup is used instead.
            if(!needResent){
                Destroy(this);
                OtherError(response.code);
                return;
            }
            AccessError();
        }



        private int SystemCode(object obj)
        {
            // Stays 0 when obj is neither response type.
            int code = 0;
            PlayerSignInResponse singInRes = obj as PlayerSignInResponse;
            BELResponse belRes = obj as BELResponse;
            if( singInRes != null ){
                code = singInRes.SYSTEM_INFO.system_code ;
            } else if ( belRes != null ){
                code = belRes.SYSTEM_INFO.system_code ;
            }
            return code;
        }

        /// <summary>
        /// Returns REVIEW_URL2 from the system parameters, or an empty string when obj is neither
        /// response type.
        /// </summary>
        private string SystemReview(object obj)
        {
            string review = string.Empty;
            PlayerSignInResponse singInRes = obj as PlayerSignInResponse;
            BELResponse belRes = obj as BELResponse;
            if( singInRes != null ) {
                review = singInRes.SYSTEM_INFO.m_parameter.REVIEW_URL2;
            } else if ( belRes != null ) {
                review = belRes.SYSTEM_INFO.m_parameter.REVIEW_URL2;
            }

            return review;
        }


        /// <summary>
        /// イベントの終了チェック 
        /// </summary>
        private bool IsEventExpire (object obj)
        {
            // Only a BELResponse is checked for event_status, so a sign-in response is never
            // treated as expired.
            BELResponse res = obj as BELResponse;
            if( res == null ) {
                return false;
            }

            if( res.API_INFO.event_status == 1 ) {
                return true;
            }

            return false;
        }

    }
}
