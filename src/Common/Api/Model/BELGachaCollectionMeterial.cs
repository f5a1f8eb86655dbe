/*
 * Gacha collection material with isOwn and isBonus flags, separate file name, path and scenario
 * type for the gacha and bonus scenarios, and its material.
 */
using System.Collections.Generic;
using Game.Common.MasterEntities;

namespace Game.Common.Api.Model
{
	public class BELGachaCollectionMeterial
	{
		public int id;
		public bool isOwn;
		public bool isBonus;
		public string gacha_utage_file_name;
		public string gacha_utage_file_path;
		public int gacha_scenario_type;
		public string bonus_utage_file_name;
		public string bonus_utage_file_path;
		public int bonus_scenario_type;
		public MAvatarMaterial avatarMaterial;
		/// <summary>
		/// A list, so one material can carry several images.
		/// </summary>
		public List<MAvatarMaterialImage> avatarMaterialImage;
	}
}
