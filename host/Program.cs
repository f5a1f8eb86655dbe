/*
 * Boots a GameHost on the persistent data folder and prints its server URL and data folder. It
 * then reads standard input one line at a time and turns each command into a single host call,
 * printing a short result. Leaving the using block at the end disposes the host.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// `dotnet run --project host`: the game with the server stand-in, driven by commands on standard input:
    /// show, tap NAME_OR_PATH, press NAME_OR_PATH, type NAME_OR_PATH TEXT, wait SECONDS, quit.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (GameHost host = GameHost.Boot(Application.persistentDataPath))
            {
                Console.WriteLine("server " + host.Server.Url + ", data " + host.DataDir);
                string line;
                // The loop ends on end of input, where ReadLine gives null, or once the engine
                // asks to quit.
                while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
                {
                    // Splitting into at most three words keeps everything after the second word in
                    // one piece, so "type name hello world" gives [type, name, "hello world"].
                    string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 0)
                    {
                        continue;
                    }
                    switch (words[0])
                    {
                        case "show":
                            Console.Write(host.Show());
                            break;
                        case "tap":
                            // Tap rejoins every word after the command, so a name or path that
                            // holds spaces still works.
                            Console.WriteLine(words.Length > 1 && host.Tap(string.Join(" ", words, 1, words.Length - 1)) ? "tapped" : "nothing to tap");
                            break;
                        case "press":
                            Console.WriteLine(words.Length > 1 && host.Press(string.Join(" ", words, 1, words.Length - 1)) ? "pressed" : "nothing to press");
                            break;
                        case "type":
                            // Type uses only the second word as the name, so here the name can't
                            // hold spaces; a missing third word types an empty text.
                            Console.WriteLine(words.Length > 1 && host.Type(words[1], words.Length > 2 ? words[2] : "") ? "typed" : "nothing to type in");
                            break;
                        case "wait":
                            float seconds;
                            // The invariant culture makes "0.5" parse the same on any machine; a
                            // missing or unparsable number waits one second.
                            host.Wait(words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) ? seconds : 1f);
                            break;
                        case "quit":
                            // Returning from inside the using block still disposes the host and
                            // its server.
                            return;
                        default:
                            Console.WriteLine("commands: show, tap NAME_OR_PATH, press NAME_OR_PATH, type NAME_OR_PATH TEXT, wait SECONDS, quit");
                            break;
                    }
                }
            }
        }
    }
}
