/*
 * Saves the current avatar to the album by posting only the current event id from EventInstance to
 * AVATARSNAP_ADD. The reply's saved-avatar list replaces the local one, even on error, before the
 * caller's delegate gets the success flag.
 */
using Game.Common.Api.Model;
using Game.Common.Data;
using Game.Events.Avatar;
using LitJson;

namespace Game.Common.Api.BusinessEntities
{
    /// <summary>
    /// 今のアバターをアルバムに保存
    /// </summary>
    public class BELAvatarsnapAddLogic : BELGeneralAPILogic
    {
        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            // Read at send time, so the event that is current when the request starts is the one
            // used.
            data["m_event_id"] = EventInstance.GetInstance().currentEventId;
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.AVATARSNAP_ADD, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            PlayerDataSetter.SetPlayerAlbumAvatarSaveDictionary(response.UPDATE_INFO.player_album_avatar_save_list);
            if (base.functionDel != null)
            {
                base.functionDel(!response.API_INFO.is_error, obj);
            }
        }
    }
}
