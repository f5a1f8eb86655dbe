/*
 * One thumbnail cell in an album tab. SetData casts the item according to albumTabType and uses
 * isOpened to choose between the image and the lock overlays. It enables the button only for
 * opened entries. Scenario thumbnails of type 4 also show how many parts have been read out of a
 * total counted from master data. Voice thumbnails show the required level while they are locked.
 * In every mode, both frame sprites are named from the current character group's image name, and
 * clicks are passed on to AlbumInfoItemClick along with this thumb.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.MasterEntities;
using Game.Common.Api.Model;
using Game.Common.GlobalData;
using Game.Common.Assetbundle;
using Game.Common.Language;
using Game.Common.Scene;

namespace Game.Main.Album
{
	public class AlbumThumb : MonoBehaviour
	{
		
		public Button albumButton;
		public Text title;
		/// <summary>
		/// Only the one of these three fields that matches albumTabType is filled in by SetData.
		/// </summary>
		public BELAlbumCgInfo albumItem;
		public BELAlbumScenarioInfo albumScenario;
	    public BELAlbumVoiceScenarioInfo albumvoiceScenario;
		public Image albumImage;
		public GameObject lockBg;
		public Image albumThumbnailBgBox;
		public Image albumThumbnailBgLockBg;
		public delegate void AlbumThumbClick(AlbumThumb albumThumb);
		/// <summary>
		/// Set by the owning page; it receives this thumb so the handler can read the stored item.
		/// </summary>
		public AlbumThumbClick AlbumInfoItemClick;

        /// <summary>
        /// Must be set before SetData runs: it decides the cast, and an item of a different type
        /// throws InvalidCastException.
        /// </summary>
        public AlbumTabType albumTabType;
        public GameObject icon;

        public GameObject lockShadow;

	    public Text numText;

        /// <summary>
        /// Number of read detail ids, filled in for Scenario and Voice items.
        /// </summary>
        public int acount;

        /// <summary>
        /// Number of master scenario details for this scenario, computed only in the Scenario
        /// branch.
        /// </summary>
        public int totalAcount;
	    public Text totalNumText;

        public Text openLevel;

        void Start()
		{
            
            albumButton.onClick.AddListener (AlbumImageOnClickHandler);
		}

		public void SetData(object item)
		{
		    if (albumTabType == AlbumTabType.Cg)
		    {
                albumItem = (BELAlbumCgInfo)item;
                albumImage.gameObject.SetActive(albumItem.isOpened);

                lockBg.SetActive(!albumItem.isOpened);
                
                // A disabled Button does not respond to clicks, so locked items cannot open the
                // dialog.
                albumButton.enabled = albumItem.isOpened;

                // The sprite is loaded even for locked items; only its object is hidden.
                gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Album.ToString(), albumItem.image_resource_name, albumImage);
                title.text = albumItem.title;
            }

            else if (albumTabType == AlbumTabType.Scenario)
            {
                albumScenario = (BELAlbumScenarioInfo)item;
                albumImage.gameObject.SetActive(albumScenario.isOpened);

                lockBg.SetActive(!albumScenario.isOpened);

                albumButton.enabled = albumScenario.isOpened;
                lockShadow.SetActive(!albumScenario.isOpened);

                // Counts the read detail ids; this needs hasReadAlbumDetailIdList to be non-null.
                acount = albumScenario.hasReadAlbumDetailIdList.Count;
                totalAcount = TotalCount(albumScenario);

                gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Album.ToString(), albumScenario.image_resource_name, albumImage);
                title.text = albumScenario.title;
                title.enabled = albumScenario.isOpened;

                // Progress shows only for type 4 entries with at least one part read and more than
                // one part in total. For example, 2 of 5 read gives "2" in a color tag, followed
                // by "/ 5".
                if (albumScenario.type == 4 && acount >0 && totalAcount >1)
                {
                    icon.SetActive(true);
                    totalNumText.text = "<color=#FFFF00FF> " + acount + " </color>/ " + totalAcount;
                }
            }

            else if (albumTabType == AlbumTabType.Voice)
            {
                albumvoiceScenario = (BELAlbumVoiceScenarioInfo)item;
                albumImage.gameObject.SetActive(albumvoiceScenario.isOpened);

                lockBg.SetActive(!albumvoiceScenario.isOpened);

                albumButton.enabled = albumvoiceScenario.isOpened;
                lockShadow.SetActive(!albumvoiceScenario.isOpened);

                acount = albumvoiceScenario.hasReadAlbumDetailIdList.Count;

                gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Album.ToString(), albumvoiceScenario.image_resource_name, albumImage);
                title.text = albumvoiceScenario.title;
                title.enabled = albumvoiceScenario.isOpened;

                // The unlock level is looked up by the voice scenario's id and shown only while
                // the item is locked.
                openLevel.text = "Lv." + MasterData.GetLevelByMAlbumVoiceScenarioId(albumvoiceScenario.id) + "で解放";
                openLevel.gameObject.SetActive(!albumvoiceScenario.isOpened);
            }

            // Depends on PlayerSenceData.currentMCharacterGroupId, which AlbumDetails sets before
            // opening the complete sheet.
            string imageName = MasterData.GetMCharacterGroup(PlayerSenceData.currentMCharacterGroupId).image_resource_name;

            // An image name "xyz" gives "album_xyz_tmb_close" here and "album_xyz_tmb_voice" on
            // the next line.
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "album_" + imageName + "_tmb_close", albumThumbnailBgLockBg);
			gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "album_" + imageName + "_tmb_voice", albumThumbnailBgBox);
		}

	    /// <summary>
	    /// Scans every entry in the non-generic master table, hence DictionaryEntry and the
	    /// as-cast. It counts the details whose m_album_scenario_id matches, so the cost grows with
	    /// the size of the table for each thumbnail.
	    /// </summary>
	    private int TotalCount(BELAlbumScenarioInfo scenarioInfo)
	    {
	        int count = 0;
	        foreach (System.Collections.DictionaryEntry item in MasterData.albumScenarioDetailHb)
	        {
	            if ((item.Value as MAlbumScenarioDetail).m_album_scenario_id == scenarioInfo.m_album_scenario_id)
	            {
	                count++;
	            }
	        }
          
	        return count;
	    }

		void OnDestroy()
		{
			albumButton.onClick.RemoveListener (AlbumImageOnClickHandler);
		}
        

        public void AlbumImageOnClickHandler()
		{

			// With no subscriber, the click is ignored.
			if (AlbumInfoItemClick != null)
			{
				AlbumInfoItemClick (this);
			}
		}
	}
}
