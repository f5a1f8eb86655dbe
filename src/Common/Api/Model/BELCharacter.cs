/*
 * Character with name, profile, voice, image, a y offset and body, face and making avatar
 * materials.
 */
namespace Game.Common.Api.Model
{
	public class BELCharacter
	{
		public int id;
		public string name;
		public string profile;
		public string voice;
		public string image_resource_name;
		public BELAvatarMaterial bodyAvatarMaterial;
		public BELAvatarMaterial faceAvatarMaterial;
		public BELAvatarMaterial makingAvatarMaterial;
		public int y_offset;
	}
}
