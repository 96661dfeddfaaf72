using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace PELMEVEL.Player
{
    /// <summary>
    /// Stands in for the Unity player: loads the first scene of the build, runs frames of 0.1 s
    /// and turns typed commands into mouse and key input.
    /// </summary>
    public static class Commands
    {
        public const float FrameTime = 0.1f;

        /// <summary>
        /// Set once the game calls Application.Quit; no frame runs after it.
        /// </summary>
        public static bool HasQuit { get; private set; }

        public static void Start(int? seed)
        {
            Engine.Reset();
            HasQuit = false;
            if (seed.HasValue)
            {
                UnityEngine.Random.InitState(seed.Value);
            }

            GameScenes.Register();
            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine($"scene loaded: {scene.name}");
            SceneManager.sceneUnloaded += scene => Console.WriteLine($"scene unloaded: {scene.name}");
            Application.quitting += () =>
            {
                if (!HasQuit)
                {
                    Console.WriteLine("application quit");
                }
                HasQuit = true;
            };

            SceneManager.LoadScene("EntryPoint");
            Wait(1f);
        }

        /// <summary>
        /// wait S, click NAME, rclick, scroll V, drag DX DY N, key NAME, look NAME.
        /// </summary>
        public static void Run(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.Length > 0 ? words[0] : "")
            {
                case "":
                    break;
                case "wait":
                    Wait(Number(words[1]));
                    break;
                case "click":
                    Click(words[1]);
                    break;
                case "rclick":
                    Press(KeyCode.Mouse1);
                    break;
                case "scroll":
                    Engine.SetAxis("Mouse ScrollWheel", Number(words[1]));
                    Frame();
                    Engine.SetAxis("Mouse ScrollWheel", 0f);
                    break;
                case "drag":
                    Engine.SetAxis("Mouse X", Number(words[1]));
                    Engine.SetAxis("Mouse Y", Number(words[2]));
                    Engine.SetKey(KeyCode.Mouse0, true);
                    for (int i = int.Parse(words[3]); i > 0; i--)
                    {
                        Frame();
                    }
                    Engine.SetAxis("Mouse X", 0f);
                    Engine.SetAxis("Mouse Y", 0f);
                    Engine.SetKey(KeyCode.Mouse0, false);
                    Frame();
                    break;
                case "key":
                    Press(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "look":
                    Look(words[1]);
                    break;
                default:
                    Console.WriteLine($"unknown command: {words[0]}");
                    break;
            }
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>
        /// A button is clicked; another object gets the left mouse button at its screen point.
        /// </summary>
        private static void Click(string name)
        {
            GameObject target = Find(name);
            if (target == null || !target.activeInHierarchy)
            {
                Console.WriteLine($"no active object named {name}");
                return;
            }

            Button button = target.GetComponent<Button>();
            if (button != null)
            {
                button.onClick.Invoke();
                Frame();
                return;
            }

            Vector3 screenPoint = Camera.main != null ? Camera.main.WorldToScreenPoint(target.transform.position) : Vector3.zero;
            if (screenPoint.z <= 0f)
            {
                Console.WriteLine($"{name} is not in view");
                return;
            }
            Engine.SetMousePosition(screenPoint);
            Press(KeyCode.Mouse0);
        }

        private static void Look(string name)
        {
            GameObject target = Find(name);
            if (target == null)
            {
                Console.WriteLine($"no object named {name}");
                return;
            }

            string line = $"{name}: {(target.activeInHierarchy ? "active" : "inactive")}, position {target.transform.position}, forward {target.transform.forward}";
            if (target.GetComponent<Text>() is Text text)
            {
                line += $", text \"{text.text}\"";
            }
            if (target.GetComponent<Image>() is Image image)
            {
                line += $", sprite {image.sprite?.name}";
            }
            if (target.GetComponent<CanvasGroup>() is CanvasGroup group)
            {
                line += $", alpha {group.alpha.ToString("0.00", CultureInfo.InvariantCulture)}";
            }
            if (target.GetComponent<MeshRenderer>() is MeshRenderer renderer)
            {
                line += $", material {string.Join(" ", Array.ConvertAll(renderer.sharedMaterials, material => material.name))}";
            }
            Console.WriteLine(line);
        }

        private static GameObject Find(string name) => Array.Find(UnityEngine.Object.FindObjectsOfType<Transform>(true), t => t.gameObject.name == name)?.gameObject;

        private static void Press(KeyCode key)
        {
            Engine.SetKey(key, true);
            Frame();
            Engine.SetKey(key, false);
            Frame();
        }

        private static void Frame()
        {
            if (!HasQuit)
            {
                Engine.Step(FrameTime);
            }
        }

        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
    }
}
