/*
 * Pairs an avatar material id with its material, both checkpoint key materials, its shop entry and
 * an isOwn flag.
 */
using Game.Common.MasterEntities;

namespace Game.Common.Api.Model
{
    public class BELAvatarCheckMaterial
    {
        public int avatarMaterialId;
        public MAvatarMaterial avatarMaterial;
        public MCheckPointKeyMaterial checkPointKeyMaterial;
        public MEventsCheckPointKeyMaterial eventCheckPointMaterial;
        public MItemShop mItemShop;
        public bool isOwn;
    }
}
