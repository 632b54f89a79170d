// The host's part: plays Unity's role for the game (registers the maps, creates the start object, advances frames, touches buttons, types).
using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.Game.Scripts;
using Assets.Game.Scripts.PlayerLocal;
using Assets.Game.Scripts.RaldaZo;
using Assets.Game.Scripts.TNetGame.Game.Player;
using Assets.Game.Scripts.UI.TNetGame;
using ELROREL.UI;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Runs the game for the seconds given, pressing the named buttons and typing into the named input fields at the
    /// given times: <c>dotnet run --project example -- 30 but_Start@6 but_Up@8-12</c>.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: Example SECONDS [BUTTON@TIME | BUTTON@FROM-TO | INPUT=TEXT@TIME ...]");
                return 2;
            }
            float seconds = float.Parse(args[0], CultureInfo.InvariantCulture);
            // BUTTON@TIME touches the button; BUTTON@FROM-TO holds it down from one time to the other; INPUT=TEXT@TIME types
            // the text into the input field.
            List<(float time, string button, bool? down)> presses = new List<(float, string, bool?)>();
            for (int i = 1; i < args.Length; i++)
            {
                string[] press = args[i].Split('@');
                string[] times = press[1].Split('-');
                if (times.Length == 1)
                {
                    presses.Add((float.Parse(times[0], CultureInfo.InvariantCulture), press[0], null));
                }
                else
                {
                    presses.Add((float.Parse(times[0], CultureInfo.InvariantCulture), press[0], true));
                    presses.Add((float.Parse(times[1], CultureInfo.InvariantCulture), press[0], false));
                }
            }

            // The RaldaZo server replacement runs on this machine, on the port the README starts it with.
            RaldaZoRanklistHelper.baseAddress = "http://127.0.0.1:8090";
            PlaceholderMap.Register();
            new GameObject("GameStart").AddComponent<GameStart>();

            HashSet<UIBase> shown = new HashSet<UIBase>();
            float now = 0;
            UIManager.onOpen += (name, go) => PrintDialog(now, go);
            int frames = (int)(seconds / Time.fixedDeltaTime);
            for (int frame = 1; frame <= frames; frame++)
            {
                Host.Step();
                now = frame * Time.fixedDeltaTime;
                for (int i = 0; i < presses.Count; i++)
                {
                    if (presses[i].time <= now)
                    {
                        string[] typing = presses[i].button.Split('=', 2);
                        if (typing.Length == 2)
                        {
                            Console.WriteLine("[{0,5:0.0}s] type {1} into {2}: {3}", now, typing[1], typing[0],
                                Type(typing[0], typing[1]) ? "done" : "no such input");
                        }
                        else
                        {
                            Console.WriteLine("[{0,5:0.0}s] {1} {2}: {3}", now, presses[i].down == null ? "press" : presses[i].down.Value ? "hold" : "release",
                                presses[i].button, Press(presses[i].button, presses[i].down) ? "done" : "no such button");
                        }
                        presses.RemoveAt(i--);
                    }
                }
                PrintScreens(now, shown);
                if (frame % 50 == 0)
                {
                    PrintPlayers(now);
                }
            }
            return 0;
        }

        /// <summary>
        /// Touches the active button of that name, as a finger on the screen would, or only puts the finger down or
        /// lifts it.
        /// </summary>
        private static bool Press(string name, bool? down)
        {
            foreach (UIEventListener listener in UnityEngine.Object.FindObjectsOfType<UIEventListener>())
            {
                if (listener.gameObject.name == name && listener.gameObject.activeInHierarchy)
                {
                    if (down == null)
                    {
                        UIEventListener.Press(listener.gameObject);
                    }
                    else if (listener.onPress != null)
                    {
                        listener.onPress(listener.gameObject, down.Value);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the text of the active input field of that name, as typing on a keyboard would.
        /// </summary>
        private static bool Type(string name, string text)
        {
            foreach (UIInput input in UnityEngine.Object.FindObjectsOfType<UIInput>())
            {
                if (input.gameObject.name == name)
                {
                    input.value = text;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Prints the text of an alert or confirm box (a confirm is an alert with a Cancel button) that opens.
        /// </summary>
        private static void PrintDialog(float now, GameObject go)
        {
            UIAlert dialog = go.GetComponent<UIAlert>();
            if (dialog != null)
            {
                Console.WriteLine("[{0,5:0.0}s] {1}: {2}", now, go.name, dialog.lab_Text.text);
            }
        }

        private static void PrintScreens(float now, HashSet<UIBase> shown)
        {
            HashSet<UIBase> active = new HashSet<UIBase>();
            foreach (UIBase ui in UnityEngine.Object.FindObjectsOfType<UIBase>())
            {
                if (ui.gameObject.activeInHierarchy)
                {
                    active.Add(ui);
                    if (!shown.Contains(ui))
                    {
                        Console.WriteLine("[{0,5:0.0}s] screen {1}", now, ui.GetType().Name);
                    }
                }
            }
            shown.Clear();
            shown.UnionWith(active);
        }

        private static void PrintPlayers(float now)
        {
            foreach (Player player in Player.GetPlayerList())
            {
                Console.WriteLine("[{0,5:0.0}s]   {1,-12} {2,-10} score {3,3}  at {4}", now,
                    player.isComputer ? (player.nickname.Length > 0 ? player.nickname : "computer") : "person",
                    player.GetCurrentStateID(), player.score, player.myController.myTransform.position);
            }
            foreach (TNetPlayer player in UnityEngine.Object.FindObjectsOfType<TNetPlayer>())
            {
                Console.WriteLine("[{0,5:0.0}s]   {1,-12} {2,-10} score {3,3}  at {4}", now, player.IsMine() ? "online, me" : "online",
                    player.GetCurrentStateID(), player.score, player.controller.myTransform.position);
            }
            foreach (UITNetGame hud in UnityEngine.Object.FindObjectsOfType<UITNetGame>())
            {
                Console.WriteLine("[{0,5:0.0}s]   online score {1}", now, hud.lab_Score.text);
            }
        }
    }
}
