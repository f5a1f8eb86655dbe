/*
 * Asks the server to add space using an item of the given type and count, then replaces the local
 * item and save dictionaries with the lists the response returns. The delegate gets true when
 * API_INFO reports no error.
 */
namespace Game.Common.Api.BusinessEntities
{
    using Game.Common.Data;
    using Game.Common.Api.Model;
    using LitJson;

    public class BELCharacterGroupAddSpace : BELGeneralAPILogic
    {
        public int item_type;
        public int num;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            // Both values are posted as they are; no range check is done on them here.
            data["item_type"] = this.item_type;
            data["num"] = this.num;
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.CHARACTER_GROUP_SPACE_ADD, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            PlayerDataSetter.SetPlayerItemDictionary(response.UPDATE_INFO.player_item_list);
            PlayerDataSetter.SetPlayerSaveDictionary(response.UPDATE_INFO.player_save_list);
            if (base.functionDel != null)
            {
                base.functionDel(!response.API_INFO.is_error, obj);
            }
        }
    }
}
