// Stand-in for the game's server: one API request as a handler sees it (the posted JSON, the headers that
// Networker sends, the player they name) and the attribute that puts a handler in the route table.
using System;
using Game.Common.Api.Model;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// a public static method `object Name(Request request)` answering the path (an APIs constant)
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ApiAttribute : Attribute
    {
        public string Path;

        public ApiAttribute(string path)
        {
            Path = path;
        }
    }

    /// <summary>
    /// thrown by a handler to answer with an HTTP error status
    /// </summary>
    public class ApiError : Exception
    {
        public int Status;

        public ApiError(int status, string message) : base(message)
        {
            Status = status;
        }
    }

    public class Request
    {
        public Server Server;
        public State State;
        public Master Master;
        public JObject Body;
        public string Uuid;
        public string DeviceId;
        public string AccessToken;
        public int Now;
        // the player of the UUID header (null before registration)
        public PlayerState Player;

        public int Int(string field)
        {
            return Master.Int(Body, field);
        }

        public string Str(string field)
        {
            return Master.Str(Body, field);
        }

        public bool Bool(string field)
        {
            JToken value = Body[field];
            return value != null && value.Type == JTokenType.Boolean ? (bool)value : Int(field) != 0;
        }

        /// <summary>
        /// the player of the request; the API needs one
        /// </summary>
        public PlayerState NeedPlayer()
        {
            if (Player == null)
            {
                throw new ApiError(404, "no player for uuid " + Uuid);
            }
            return Player;
        }

        public BELResponse Answer()
        {
            BELResponse response = new BELResponse();
            response.API_INFO = new BELAPIInfo();
            return response;
        }
    }
}
