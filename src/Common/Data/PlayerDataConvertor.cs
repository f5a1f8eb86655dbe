/*
 * Wraps one private helper in a typed entry point for each response list that has no ids.
 */
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;

namespace Game.Common.Data
{
	/**
	 * IDを持たないレスポンスの配列を、並び順をキーにした辞書にする
	 */
	public class PlayerDataConvertor
	{
		public static Dictionary<int, GuestPlayer> ConvertGuestPlayerDictionary(List<GuestPlayer> list)
		{
			return ConvertByIndex(list);
		}

		public static Dictionary<int, EntryPlayer> ConvertEntryPlayerList(List<EntryPlayer> list)
		{
			return ConvertByIndex(list);
		}

		public static Dictionary<int, VoteRanking> ConvertVoteRankingList(List<VoteRanking> list)
		{
			return ConvertByIndex(list);
		}

		public static Dictionary<int, MCharacterSecretInfo> ConvertMCharacterSecretInfoList(List<MCharacterSecretInfo> list)
		{
			return ConvertByIndex(list);
		}

		public static Dictionary<int, EventGuestPlayer> ConvertEventGuestPlayer(List<EventGuestPlayer> list)
		{
			return ConvertByIndex(list);
		}

		public static Dictionary<int, EventRankingInfo> ConvertEventRanking(List<EventRankingInfo> list)
		{
			return ConvertByIndex(list);
		}

		private static Dictionary<int, T> ConvertByIndex<T>(List<T> list)
		{
			Dictionary<int, T> dictionary = new Dictionary<int, T>();
			// A null list gives an empty dictionary instead of throwing.
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					// Keys run from 0 to Count-1 in list order; e.g. [a, b] gives {0: a, 1: b}.
					// Add cannot hit a duplicate because each index is used once, and null
					// elements are kept.
					dictionary.Add(i, list[i]);
				}
			}
			return dictionary;
		}
	}
}
