/*
 * Bottom panel for a secret unlocked by favor and fan count. SetData compares the character's
 * favor_point and experience_point with the first ending condition from master data. If both reach
 * their targets, the clear panel is shown. Its view button either plays the scenario (has_read 1)
 * or sends an open-secret request. If not, the unclear panel offers an item-use button and a
 * battle button. Requests are started by adding logic components to this GameObject and setting
 * launch. Their callbacks switch the view button, run the parent's unlock animation, or close the
 * parent dialog.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using Game.Common.Data;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Language;
using Game.Util;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Main.Menu;
using Game.Scenario;

namespace Game.Main.StoryPage
{
	/// <summary>
	/// 隠しスレット「思イ出方法アイドル親愛度開放」
	/// </summary>
	public class SecretDetailFanFavorSecret : MonoBehaviour
	{
	#region アイドル親愛度
		//「アイドル親愛度　Lv10 まで」下のアイドル親愛度　Lv値//下親愛度
		public Text favorUseName;//名前
		//「Lv10」
		public Text targetFavorvalue;
		//現在のレベル列
		public Text currentFavorValue;

		//「ファン数　○○○○○○○人　まで」ANS
		public Text fansUseName;//名前
		//「○○○○○○○」

		public Text targetFansNum;
		//体现达到目标/尚未达到目标
		public Text currentFansNum;
		#endregion

		/// <summary>
		/// 未达到的Panel
		/// </summary>
		public GameObject unClearPanel;
		/// <summary>
		/// 使用按钮
		/// </summary>
		public Button itemUseBtn;
		/// <summary>
		/// 战斗按钮
		/// </summary>
		public Button BattleBtn;

		/// <summary>
		/// 达到Panel
		/// </summary>
		public GameObject clearPanel;
		/// <summary>
		/// 查看按钮
		/// </summary>
		public Button viewBtn;

		/// <summary>
		/// 关闭父级Panel的
		/// </summary>
		/// <returns>The parent click.</returns>
		public delegate void CloseParentClick();

		/// <summary>
		/// The parent dialog sets this so the panel can destroy it; it is null-checked before each
		/// call.
		/// </summary>
		public CloseParentClick closeParentClickHandler;

		/// <summary>
		/// 播放开锁动画
		/// </summary>
		public delegate void ShowAnimaDelegate();

		/// <summary>
		/// 显示解锁的动画事件
		/// </summary>
		public ShowAnimaDelegate showAnima;

		#region
		/// <summary>
		/// 玩家选择的第一位Idol的CharGroupId情報
		/// </summary>
		private PlayerCharacterGroup currentPlayerCharacterGroup;

		/// <summary>
		/// 厢やインデックス
		/// </summary>
		private int leftPersonIndex;

		/// <summary>
		/// 隠しスレット基本情報
		/// </summary>
		private MCharacterSecretInfo characterSecretInfo;
		#endregion

		/// <summary>
		/// Awake runs when the prefab is instantiated, before the parent calls SetData, so the
		/// group is ready there.
		/// </summary>
		void Awake(){
			this.currentPlayerCharacterGroup = BELLocalPlayerData.GetCurrentPlayerCharacterGroup(
										PlayerDataGetter.GetPlayerCharacterGroupDictionary());
		}

		void Start(){
		}

		public void SetData(MCharacterSecretInfo characterSecretInfo)
		{
			this.characterSecretInfo = characterSecretInfo;
			// Precondition: the secret's character must be in the current group, since FindIndex
			// returns -1 otherwise and the index is used directly below.
			leftPersonIndex = this.currentPlayerCharacterGroup.player_character_list.FindIndex(c => c.m_character_id == characterSecretInfo.m_character_id);
			PlayerCharacter playCharacter = this.currentPlayerCharacterGroup.player_character_list[leftPersonIndex];

			// The master character is looked up only for its display name.
			MCharacter m_character = MasterData.GetMcharacter(this.currentPlayerCharacterGroup.player_character_list[leftPersonIndex].m_character_id);

			int currentExperiencePoint;
			int currentFavorPoint = 0;

			//好感度
			currentExperiencePoint = playCharacter.experience_point;
			// experience_point is what is compared with the fan-count target below, and
			// favor_point with the favor target.
			fansUseName.text = m_character.name;

			//粉丝数
			currentFavorPoint = playCharacter.favor_point;
			favorUseName.text = m_character.name;



			//♥5解放条件MIdol on Energy
			MEndingCondition endingCondition = MasterData.GetFirstEndingCondition();

			// ずS条件
			if (endingCondition != null)
			{
				//好感度
				targetFavorvalue.text = endingCondition.special_favor_point.ToString();

				//粉丝数
				targetFansNum.text = NumberFormat.NumberThreeSprite(endingCondition.special_experience_point);

				//「アイドル親愛度　Lv10 まで」二つの条件
				if (currentFavorPoint >= endingCondition.special_favor_point && currentExperiencePoint >= endingCondition.special_experience_point)
				{							
					// Reached only when both values meet their targets. For example, with targets
					// 10 and 5000, values 10 and 4999 go to the unclear branch instead.
					this.clearPanel.SetActive(true);
					this.unClearPanel.SetActive(false);
					// has_read 1 means the secret is already open, so the button replays the
					// scenario. Any other value sends the open request first.
					if(characterSecretInfo.has_read == 1){
						viewBtn.GetComponentInChildren<Text>().text = LanguageJP.STORYPAGE_SECRETDETAIL_VIEWSECRET;
						this.viewBtn.onClick.AddListener(this.ViewBtnClickViewHandler);
					} else {
						this.viewBtn.onClick.AddListener(this.ViewBtnClickOpenHandler);
						viewBtn.GetComponentInChildren<Text>().text = LanguageJP.STORYPAGE_SECRETDETAIL_OPENSECRET;
					}

					// The formatted string marks a value that has met its target; the unclear
					// branch applies it to each condition on its own.
					currentFavorValue.text = string.Format(LanguageJP.STORYPAGE_SECRETDETAIL_FANFAVORSECRET, NumberFormat.NumberThreeSprite(currentFavorPoint));
					currentFansNum.text = string.Format(LanguageJP.STORYPAGE_SECRETDETAIL_FANFAVORSECRET, NumberFormat.NumberThreeSprite(currentExperiencePoint));
				}
				else
				{
					this.clearPanel.SetActive(false);
					this.unClearPanel.SetActive(true);

					// Both handlers stay until OnDestroy removes all listeners.
					this.itemUseBtn.onClick.AddListener(this.ItemUseBtnClickHandler);
					this.BattleBtn.onClick.AddListener(this.BattleBtnClickHandler);					

					// The conditions are shown independently. Favor met with fans unmet shows the
					// formatted favor and a plain fan number.
					if (currentFavorPoint >= endingCondition.special_favor_point)
					{
						currentFavorValue.text = string.Format(LanguageJP.STORYPAGE_SECRETDETAIL_FANFAVORSECRET, NumberFormat.NumberThreeSprite(currentFavorPoint));
					}
					else
					{
						currentFavorValue.text = currentFavorPoint.ToString();
					}

					// 現在のファン数がレベル１０解禁条件以上であればアイコン表示
					if (currentExperiencePoint >= endingCondition.special_experience_point)
					{
						currentFansNum.text = string.Format(LanguageJP.STORYPAGE_SECRETDETAIL_FANFAVORSECRET, NumberFormat.NumberThreeSprite(currentExperiencePoint));
					}
					else
					{
						// An unmet fan count is still grouped by NumberThreeSprite, while an unmet
						// favor uses plain ToString.
						currentFansNum.text = NumberFormat.NumberThreeSprite(currentExperiencePoint);
					}
				}
			}
		}

		private void ViewBtnClickViewHandler(){
			//点击事件声音
			SoundControll.getInstance().CreateSound("tap", null, null);

			// Plays the secret's scenario with the SECRETSCENARIO entrance, using the stored
			// secret's type and file fields.
			ScenarioController.GetInstance().PlaySingle(characterSecretInfo.scenario_type,
				characterSecretInfo.utage_file_path, 
				characterSecretInfo.utage_file_name, 
				ScenarioEntrance.SECRETSCENARIO,null,true);
		}

		private void ViewBtnClickOpenHandler()
		{
			//点击事件声音
			SoundControll.getInstance().CreateSound("tap", null, null);

			//opensecret
			BELOpenSecretLogic openSecretLogic = gameObject.AddComponent<BELOpenSecretLogic> ();
			// The request component is attached to this GameObject, so destroying the panel
			// removes it too.
			openSecretLogic.character_secret_id = characterSecretInfo.m_character_secret_id;
			openSecretLogic.functionDel = this.OpenSecretFinished;
			// launch is set last, after the id and callback are in place.
			openSecretLogic.launch = true;

		}

		private void OpenSecretFinished(bool succeed, object obj)
		{
			if (succeed)
			{
				// Removing the open handler keeps a second click from requesting again; on failure
				// it stays, so the player can retry.
				viewBtn.onClick.RemoveAllListeners();
				viewBtn.GetComponentInChildren<Text>().text = LanguageJP.STORYPAGE_SECRETDETAIL_VIEWSECRET;

				this.viewBtn.onClick.AddListener(this.ViewBtnClickViewHandler);

				if(showAnima != null){
					// The parent sets this to its unlock animation; it runs only after a
					// successful open.
					showAnima();
				}
			}
		}

		private void ItemUseBtnClickHandler()
		{
			//点击事件声音
			SoundControll.getInstance().CreateSound("tap", null, null);

			// Takes the first item with item_type 105 and num above zero, opens the favor-up
			// dialog for it, closes the parent, and returns.
			List<BELPlayerItem> itemList = BELLocalPlayerData.GetBELPlayerItemFromMItem();
			foreach (BELPlayerItem item in itemList)
			{
				if (item.item_type == 105 && item.num > 0)
				{
					GameObject favorDlg = GameObjectFactory.Create("Game/Main/StoryPage/Prefab/FavorUpItemDlg", SceneConstant.UIContainer.transform);
					FavorUpItemDlg favorUpItemDlg = favorDlg.GetComponent<FavorUpItemDlg>();
					favorUpItemDlg.SetData(item);

					if (closeParentClickHandler != null)
					{
						//父类的页面的关闭
						closeParentClickHandler();
					}

					return;
				}
			}

			// No usable item: the lack dialog opens only if master data has an item of type 105,
			// and the parent is closed either way.
			MItem mItem = MasterData.GetMItemByType(105);
			if (mItem != null)
			{
				GameObject lackUseDlg = GameObjectFactory.Create("Game/Main/Menu/Prefab/ItemUseLackDlg", SceneConstant.UIContainer.transform);
				ItemUseLackDlg itemUseLackDlg = lackUseDlg.GetComponent<ItemUseLackDlg>();
				itemUseLackDlg.SetData(mItem);
			}

			if (closeParentClickHandler != null)
			{
				//父类的页面的关闭
				closeParentClickHandler();
			}
		}

		/// <summary>
		/// 点击挑战按钮
		/// </summary>
		private void BattleBtnClickHandler()
		{
			//点击事件声音
			SoundControll.getInstance().CreateSound("tap", null, null);

			// Cleared before the guest list request so the battle starts from a fresh list.
			PlayerSenceData.hadPKGuestList.Clear();

			this.BattlePKDataInit();
		}

		/// <summary>
		/// APIを使用して初期化します
		/// </summary>
		private void BattlePKDataInit(){
			//敌作成
			BELGuestPlayerListLogic guestPlayerlogic = gameObject.AddComponent<BELGuestPlayerListLogic>();
			// The battle page is created only through this callback, after the guest request
			// returns.
			guestPlayerlogic.functionDel = this.GuestPlayerLogicCallBack;
			guestPlayerlogic.launch = true;
		}

		/// <summary>
		/// センスのデータを送りますデリゲート関数
		/// </summary>
		/// <param name="success">If set to <c>true</c> success.</param>
		/// <param name="obj">Object.</param>
		private void GuestPlayerLogicCallBack(bool success, object obj)
		{
			// On failure nothing is created and the dialog stays open.
			if(success)
			{
				//実行
				StackViewFactory.Create("Game/Main/Battle/Prefab/Battle", SceneConstant.sceneContainer.pageContainer,true);

				if(closeParentClickHandler != null)
				{
					//関闭当前页面
					closeParentClickHandler();
				}
			}

		}

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		private void OnDestroy()
		{
			// RemoveAllListeners also clears handlers added by SetData or OpenSecretFinished,
			// whichever ones are present.
			viewBtn.onClick.RemoveAllListeners();
			this.itemUseBtn.onClick.RemoveAllListeners();
			this.BattleBtn.onClick.RemoveAllListeners();
		}
	}
}
