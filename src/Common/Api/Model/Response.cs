/*
 * Base reply with a string code and reason and an error flag, plus static int codes: 1 for success
 * and the default 0 for error.
 */
namespace Game.Common.Api.Model
{
	public class Response
	{
		public static int CODE_SUCCESS = 1;

		public static int CODE_ERROR;

		public string code;

		public string reason;

		public bool is_error;
	}
}
