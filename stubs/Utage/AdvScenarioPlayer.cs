// Stand-in for Utage's AdvScenarioPlayer and AdvCommandSendMessage. A started label loads for two frames
// and is then played to its end: the chapter's closing SendMessage command ("OnWait") goes to
// SendMessageTarget, the player waits while the receiver holds the command's IsWait, then the scenario ends.
using UnityEngine;

namespace Utage
{
    public class AdvScenarioPlayer
    {
        private const int LoadFrames = 2;
        private const string EndMessage = "OnWait";

        private int loadFrames;
        private bool isPlaying;
        private AdvCommandSendMessage command;

        public GameObject SendMessageTarget { get; set; }

        public bool IsLoading
        {
            get { return isPlaying && loadFrames > 0; }
        }

        public bool IsPlayingScenario
        {
            get { return isPlaying; }
        }

        public bool IsEndScenario { get; private set; }

        internal string Label { get; private set; }

        public void EndScenario()
        {
            isPlaying = false;
            command = null;
            IsEndScenario = true;
        }

        internal void Play(string label)
        {
            Label = label;
            loadFrames = LoadFrames;
            isPlaying = true;
            command = null;
            IsEndScenario = false;
        }

        internal void Clear()
        {
            isPlaying = false;
            command = null;
        }

        /// <summary>
        /// This stub runs none of the scenario's commands: it waits a fixed LoadFrames calls, sends
        /// one SendMessage and ends, unlike Utage, which loads the scenario's files and runs its
        /// commands in order.
        /// </summary>
        internal void Update()
        {
            if (!isPlaying)
            {
                return;
            }
            if (loadFrames > 0)
            {
                loadFrames--;
                return;
            }
            if (command == null)
            {
                command = new AdvCommandSendMessage(EndMessage, Label, string.Empty);
                if (SendMessageTarget != null)
                {
                    SendMessageTarget.SendMessage(command.Name, command, SendMessageOptions.DontRequireReceiver);
                }
            }
            if (command != null && !command.IsWait)
            {
                EndScenario();
            }
        }
    }

    public class AdvCommandSendMessage
    {
        public AdvCommandSendMessage(string name, string arg2, string text)
        {
            Name = name;
            Arg2 = arg2;
            Text = text;
        }

        public string Name { get; private set; }

        public string Arg2 { get; private set; }

        public string Text { get; private set; }

        public bool IsWait { get; set; }
    }
}
