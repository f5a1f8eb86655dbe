/*
 * Item with a type, a float value, name, description and image.
 */
namespace Game.Common.Api.Model
{
	public class BELItem
	{
		public int id;
		public int type;
		public float value;
		public string name;
		public string description;
		public string image_resource_name;
	}
}
