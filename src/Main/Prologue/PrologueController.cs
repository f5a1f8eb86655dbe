using Game.Common.GlobalData;
using UnityEngine;

namespace Game.Main.Prologue
{
    /// <summary>
    /// how far a new player has gone in the registration prologue; kept on the device so that the
    /// registration starts again where the app was left (the scenario label being played, or "PrologueTeamSelect")
    /// </summary>
    public class PrologueController
    {
        private const string IS_PROLOGUE_KEY = "IS_PROLOGUE";
        private const string PROLOGUE_PROGRESS_KEY = "PROLOGUE_PROGRESS";

        private static PrologueController instance;

        public static PrologueController getInstance()
        {
            if (instance == null)
            {
                instance = new PrologueController();
            }
            return instance;
        }

        /// <summary>
        /// the name entered in NameEntry, used by the scenarios
        /// </summary>
        public string prologueFirstName
        {
            get { return PlayerSenceData.playerFirstName; }
            set { PlayerSenceData.playerFirstName = value; }
        }

        public string prologueLastName
        {
            get { return PlayerSenceData.playerLastName; }
            set { PlayerSenceData.playerLastName = value; }
        }

        public bool isPrologue
        {
            get
            {
                return PlayerPrefs.GetInt(IS_PROLOGUE_KEY, 0) == 1;
            }
            set
            {
                PlayerPrefs.SetInt(IS_PROLOGUE_KEY, value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        public string prologueProgress
        {
            get
            {
                return PlayerPrefs.GetString(PROLOGUE_PROGRESS_KEY, string.Empty);
            }
            set
            {
                PlayerPrefs.SetString(PROLOGUE_PROGRESS_KEY, value);
                PlayerPrefs.Save();
            }
        }
    }
}
