/*
 * Deletes one album snapshot by posting its id to AVATARSNAP_DEL. The response's full saved-avatar
 * list replaces the local dictionary, so the removal shows up without any local delete. The
 * caller's delegate then gets the success flag.
 */
using Game.Common.Api.Model;
using Game.Common.Data;
using LitJson;

namespace Game.Common.Api.BusinessEntities
{
    /// <summary>
    /// アルバムに保存したアバターの削除
    /// </summary>
    public class BELAvatarsnapDelLogic : BELGeneralAPILogic
    {
        public int id;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            data["id"] = this.id;
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.AVATARSNAP_DEL, postString);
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
