/*
 * Field-only row with a rarity number and an image name.
 */
namespace Game.Common.MasterEntities
{
    public class MAvatarMaterialRarity
    {
        public int id;
        public int rarity_num;
        public string image_resource_name;
    }
}
