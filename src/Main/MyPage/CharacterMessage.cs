/*
 * Shows one randomly chosen character on the my page and a greeting that depends on the time of
 * day. Start builds a 4 by 6 table of lines first, because both display steps read it. It then
 * picks one random index, which selects both the character image to activate and the row of lines.
 * The current local hour selects the column. Some lines have the player's last name inserted into
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using Game.Common.View;
using Game.Util;
using Game.Common.MyAvatarImage;
using Game.Common.Assetbundle;
using Game.Common.ConstDef;
using System;
using Game.Common.GlobalData;
using Game.Common.Language;

namespace Game.Main.MyPage
{
	public class CharacterMessage : MonoBehaviour
	{
		public GameObject taiga;
		public GameObject touma;
		public GameObject kanato;
		public GameObject yu;

		public Text text;

		public HyphenationJpn hyphenationJpn;

		//キャラクターの台詞の二元配列
		string[,] characterWord;

		//スタート
		void Start ()
		{
			// Taken from the player data once at start, so later name changes are not reflected
			// until the component starts again.
			string playerLastName = PlayerDataGetter.GetPlayer ().last_name;

			//リストに台詞を代入
			SetCharacterWord (playerLastName);

			//ランダムの番号取得
			int characterNumber = UnityEngine.Random.Range(0, 4);

			//マトリックスのキャラクターISでキャラクターの画像を表示
			SetActiveCharacterImage (characterNumber);

			//マトリックスのキャラクターISでキャラクターの台詞を表示
			SetCharacterMessage (characterNumber);

			// Runs after SetCharacterMessage, so the line break is computed on the chosen line.
			hyphenationJpn.GetText (text.text);
		}

		//マトリックスのキャラクターISでキャラクターの画像を表示
		void SetActiveCharacterImage(int characterNumber)
		{
			// Only activates the chosen object. Values outside 0 to 3 activate nothing.
			switch(characterNumber)
			{
			case 0:
				taiga.SetActive (true);
				break;
			case 1:
				touma.SetActive (true);
				break;
			case 2:
				kanato.SetActive (true);
				break;
			case 3:
				yu.SetActive (true);
				break;
			}
		}

		//マトリックスのキャラクターISでキャラクターの台詞を表示
		void SetCharacterMessage(int characterNumber)
		{
			//時間帯判定条件
			if (0 <= DateTime.Now.Hour && 4 > DateTime.Now.Hour) 
			{
				// Each column covers four hours of DateTime.Now.Hour, in local device time. For
				// example, 14:00 falls in 12 to 15 and reads column 3, and 21:00 reads column 5.
				text.text= characterWord [ characterNumber , 0 ].ToString();
			}
			else if (4 <= DateTime.Now.Hour && 8 > DateTime.Now.Hour) 
			{
				text.text= characterWord [ characterNumber , 1 ].ToString();
			}
			else if (8 <= DateTime.Now.Hour && 12 > DateTime.Now.Hour) 
			{
				text.text= characterWord [ characterNumber , 2 ].ToString();
			}
			else if (12 <= DateTime.Now.Hour && 16 > DateTime.Now.Hour) 
			{
				text.text= characterWord [ characterNumber , 3 ].ToString();
			}
			else if (16 <= DateTime.Now.Hour && 20 > DateTime.Now.Hour) 
			{
				text.text= characterWord [ characterNumber , 4 ].ToString();
			}
			else if (20 <= DateTime.Now.Hour ) 
			{
				text.text= characterWord [ characterNumber , 5 ].ToString();
			}
		}
		//リストに台詞を代入
		private void SetCharacterWord(string playerLastName)
		{
			// Rows are in the same order as the switch cases in SetActiveCharacterImage. The six
			// columns per row follow the four-hour time slots.
			characterWord = new string[,]
			{
				{ "お前が眠る場所は、俺の胸の中…だろ？" , "お前の寝顔って、無防備で子供みたいだな", playerLastName + "。あんま１人で無理すんなよ？", "昼飯はハンバーガーで。…俺の好物なんだ", "仕事終わったら外で待ってろ。デートするぞ", "先風呂入れよ。…なんなら一緒に入るか？" },
				{ "眠れないのか？俺がそばにいるから安心しろ" , "朝はコーヒーより緑茶が好きだ", "今日の仕事は何だ？お前がいると心強い", "あと少しで終わりだ。一緒にがんばろう", "今夜予定はあるか？連れて行きたい所がある", playerLastName + "と一緒にいると疲れを忘れる" },
				{ "枕が合わない？…じゃあ俺が腕枕してやる" , "お前が淹れたコーヒーは飲む。ミルク多めな", playerLastName + "が傍にいると、より頑張れるんだ", "パンケーキ食いに行くぞ。疲れたら甘い物だ", "いつも聞いてる音楽？…メロコア。", "お前とのこの時間を…大切に過ごしたい" },
				{ "もう寝るの？夜はまだまだこれから…だよ？" , "おはよう。今日は俺が朝ごはん作ってあげる", "午前の仕事ってダルいよね…サボっていい？", "昼食？俺は" + playerLastName + "ちゃんが食べたいな", "お疲れ様。これからは2人きりの時間だよ", "疲れた…" + playerLastName + "ちゃん膝枕してくれる？" }
			};
		}
	}
}
