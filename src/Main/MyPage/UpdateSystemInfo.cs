/*
 * Every interval seconds, starting one interval after Start, adds a new BELUpdateSystemInfoLogic
 * component to this GameObject and launches it without a loading view or the generic error popup.
 */
using Game.Common.Api.BusinessEntities;
using UnityEngine;

namespace Game.Main.MyPage
{
    /// <summary>
    /// サーバーの時間を定期的に取り直す
    /// </summary>
    public class UpdateSystemInfo : MonoBehaviour
    {
        public float interval = 60f;

        void Start()
        {
            // The method is found by its string name, so renaming SendUpdate stops the repeats;
            // interval is read only here.
            InvokeRepeating("SendUpdate", interval, interval);
        }

        void SendUpdate()
        {
            BELUpdateSystemInfoLogic update = gameObject.AddComponent<BELUpdateSystemInfoLogic>();
            update.shortLoading = false;
            update.needLoadingView = false;
            update.usesGenericErrorPopup = false;
            update.launch = true;
        }
    }
}
