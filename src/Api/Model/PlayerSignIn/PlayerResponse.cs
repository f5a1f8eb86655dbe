/*
 * Serializable base that gives each player data row an integer id.
 */
using System;

namespace Game.Api.Model.PlayerSignIn
{
	[Serializable]
	public class PlayerResponse
	{
		public int id;
	}
}
