/*
 * Saves an event character's avatar setup by posting the character id and one material id per
 * avatar slot, then replaces the local event character dictionary with the list the server
 * returns. The delegate gets !response.is_error.
 */
namespace Game.Common.Api.BusinessEntities
{
    using Game.Common.Api.Model;
    using Game.Common.Data;
    using Game.Events.Avatar;
    using LitJson;
    using System; using Game.Common.MasterEntities;
    public class BELEventAvatarEdit : BELGeneralAPILogic
    {
        public int m_event_id;
        public BELEventPlayerCharacter eventCharacter;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            // The event id comes from EventInstance's current event, which BELEventInfoLogic sets,
            // so that request has to have completed before this one.
            data["m_event_id"] = EventInstance.GetInstance().currentEventId;
            data["event_character_id"] = this.eventCharacter.id;
            // Body and face materials are dereferenced directly and must not be null; the four
            // slots below are optional.
            data["body_m_avatar_material_id"] = this.eventCharacter.bodyAvatarMaterial.id;
            data["face_m_avatar_material_id"] = this.eventCharacter.faceAvatarMaterial.id;
            // Example: an eventCharacter with no making material posts making_m_avatar_material_id
            // as 0; the background, logo and effect slots behave the same way.
            data["making_m_avatar_material_id"] =this.eventCharacter.makingAvatarMaterial==null ? 0: this.eventCharacter.makingAvatarMaterial.id;
            data["background_m_avatar_material_id"] =this.eventCharacter.backgroundAvatarMaterial==null ? 0: this.eventCharacter.backgroundAvatarMaterial.id;
            data["logo_m_avatar_material_id"] =this.eventCharacter.logoAvatarMaterial==null ? 0: this.eventCharacter.logoAvatarMaterial.id;
            data["effect_m_avatar_material_id"] =this.eventCharacter.effectAvatarMaterial==null ? 0: this.eventCharacter.effectAvatarMaterial.id;
            string postString = data.ToJson();
            // The whole request body is written to the debug log before sending.
            Debuger.Log("post String is " + postString);
            base.SendAPIRequest<BELResponse>(APIs.EVENT_AVATAR_EDIT, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            PlayerDataSetter.SetEventCharacterDictionary(response.UPDATE_INFO.event_character_list);
            if (base.functionDel != null)
            {
                base.functionDel(!response.is_error, obj);
            }
        }
    }
}
