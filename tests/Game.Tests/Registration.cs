using System;
using System.IO;
using Game.Tutorial;
using Host;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// A new player's registration through the prologue, as the tests that start from a registered player go
    /// through it, and the copy of a data folder.
    /// </summary>
    public static class Registration
    {
        /// <summary>
        /// A first run from the title through the prologue and the name entry to MyPage.
        /// </summary>
        public static void Register(GameHost host)
        {
            ToNameEntry(host);
            EnterName(host);
        }

        /// <summary>
        /// First run: system info, downloads, master data and the first prologue; the team and its characters;
        /// registration, sign-in, the group made and the second prologue lead to the name entry.
        /// </summary>
        public static void ToNameEntry(GameHost host)
        {
            host.Tap("startButton");
            host.Wait(3);
            host.Tap("TutorialMain/nextButton");
            host.Tap("CharacterGroupItem1");
            host.Wait(2);
            host.Tap("CharacterGroupSelectDetail/okBtn");
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Wait(5);
        }

        /// <summary>
        /// From the name entry: the name 花子 山田 and the avatar taken, on to MyPage.
        /// </summary>
        public static void EnterName(GameHost host)
        {
            host.Type("firstName", "花子");
            host.Type("lastName", "山田");
            host.Tap("EnterBtn");
            host.Tap("TutorialAvatar/okBtn");
            host.Wait(8);
        }

        /// <summary>
        /// The folder copied with all its folders and files; the copy's path.
        /// </summary>
        public static string Copy(string from, string to)
        {
            // Folders are made first, so each copied file's folder exists.
            Directory.CreateDirectory(to);
            foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(Path.Combine(to, Path.GetRelativePath(from, dir)));
            }
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                // File.Copy without overwrite throws on an existing file, so the target must not
                // already hold these files.
                File.Copy(file, Path.Combine(to, Path.GetRelativePath(from, file)));
            }
            return to;
        }
    }

    /// <summary>
    /// The data folder of a player registered through the prologue, its tutorial done.
    /// </summary>
    public class RegisteredPlayer : IDisposable
    {
        public readonly string DataDir;

        public RegisteredPlayer()
        {
            // The first host is disposed once registration is done. Only its data folder is kept.
            using (GameHost first = GameHost.Boot())
            {
                Registration.Register(first);
                // Records the tutorial progress reached by registration, so later boots count the
                // tutorial as done.
                PlayerPrefs.SetInt("TUTORIAL_VALUE", TutorialController.getInstance().GetAllTutorialValue());
                DataDir = first.DataDir;
            }
        }

        /// <summary>
        /// The game started on a fresh copy of the folder.
        /// </summary>
        public GameHost Boot()
        {
            // Each boot gets a new GUID-named temp folder, so tests never share files. The caller
            // deletes it.
            return GameHost.Boot(Registration.Copy(DataDir, Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"))));
        }

        public void Dispose()
        {
            // Runs after every test of the class, removing the folder the copies were made from.
            Directory.Delete(DataDir, true);
        }
    }
}
