/*
 * Adds a title, a type, three resource names and a character name to the shared album fields for
 * one CG.
 */
namespace Game.Common.Api.Model
{
    public class BELAlbumCgInfo : BELAlbum
    {
        public string title;
        public int type;
        public string image_resource_name;
        public string dlg_image_resource_name;
        public string voice_resource_name;
        public string characterName;
    }
}
