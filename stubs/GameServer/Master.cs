// Stand-in for the game's server: its master data, read from master.json beside it. The MASTER_DATA tables
// (fields named like the M* classes, plus the links the server follows: a chapter's m_chapter_group_id,
// a scenario's m_chapter_id and next_m_scenario_id, a login bonus's start_at), the m_parameter the answers
// carry and what a new player starts with (new_player).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.Api.Model.PlayerSignIn;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Master
    {
        public JObject Data;
        public MasterDataInfo Info;
        public MParameter Parameter;
        public JObject NewPlayer;

        public Master(string path)
        {
            string text = File.ReadAllText(path);
            Data = JObject.Parse(text);
            Info = Json.Read<MasterDataInfo>(text);
            Parameter = Data["m_parameter"].ToObject<MParameter>();
            NewPlayer = (JObject)Data["new_player"];
        }

        public List<JObject> Rows(string table)
        {
            JArray rows = Data[table] as JArray;
            return rows == null ? new List<JObject>() : rows.Cast<JObject>().ToList();
        }

        public JObject Row(string table, int id)
        {
            return Rows(table).FirstOrDefault(r => (int)r["id"] == id);
        }

        public static int Int(JObject row, string field)
        {
            JToken value = row == null ? null : row[field];
            return value == null || value.Type == JTokenType.Null ? 0 : (int)value;
        }

        public static string Str(JObject row, string field)
        {
            return row == null ? null : (string)row[field];
        }
    }
}
