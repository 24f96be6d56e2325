/*
 * Drives the game from the console. Start seeds Random, zeroes both movement axes, registers the
 * scene builders and asks for Title; Run then steps the frame loop in fixed 0.02 s frames, so the
 * pending scene gets built. Main prints Screen and reads one command per line. It prints Screen
 * again only after a command that was carried out, and quit or the end of input stops it. Move
 * sets the axes that RootTip reads, for its own run only.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityTemplateProjects.Behaviour;
using UnityTemplateProjects.Player;
using UnityTemplateProjects.UserInterface;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Example
{
    /// <summary>
    /// Plays Unity's part: loads the scenes, steps the frames, passes typed input in and shows the screen as text.
    /// </summary>
    public static class Program
    {
        public const float FrameTime = 0.02f;

        public static void Start()
        {
            Random.InitState(7);
            Input.SetAxis("Horizontal", 0f);
            Input.SetAxis("Vertical", 0f);
            Scenes.Register();
            SceneManager.LoadScene("Title");
            Run(0f);
        }

        /// <summary>Lets that much game time pass, at least one frame.</summary>
        public static void Run(float seconds)
        {
            // Seconds round to whole frames: 1 s gives 50 frames, 0.011 s rounds 0.55 up to 1, and
            // 0.005 s, 0 or a negative time fall to the minimum of one.
            for (int frame = Math.Max(1, (int)MathF.Round(seconds / FrameTime)); frame > 0; frame--)
                PlayerLoop.Step(FrameTime);
        }

        public static void Move(float x, float z, float seconds)
        {
            // Values past ±1 are clamped, so move 5 0 1 equals move 1 0 1. A diagonal 1 1 still
            // has length about 1.41, and the tip covers that much more ground.
            Input.SetAxis("Horizontal", Math.Clamp(x, -1f, 1f));
            Input.SetAxis("Vertical", Math.Clamp(z, -1f, 1f));
            Run(seconds);
            // Zeroing afterwards means the tip stops when the command's time is up.
            Input.SetAxis("Horizontal", 0f);
            Input.SetAxis("Vertical", 0f);
        }

        /// <summary>Presses the shown button of that name and lets a frame pass; false when none is shown.</summary>
        public static bool Click(string name)
        {
            // Buttons under an inactive window aren't found, so only the shown window's buttons
            // can be pressed; among equal names the earliest added wins.
            Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == name);
            button?.onClick.Invoke();
            // The frame carries out any scene load the listener asked for before Screen is
            // printed.
            if (button != null)
                Run(0f);
            return button != null;
        }

        public static string Screen()
        {
            var screen = new StringBuilder($"scene: {SceneManager.GetActiveScene().name}\n");
            screen.AppendLine($"windows: {string.Join(", ", Object.FindObjectsOfType<UI_Window>().Select(w => w.gameObject.name))}; buttons: {string.Join(", ", Object.FindObjectsOfType<Button>().Select(b => b.gameObject.name))}");
            foreach (var text in Object.FindObjectsOfType<TextMeshProUGUI>())
                screen.AppendLine($"{text.gameObject.name}: {text.text}");
            foreach (var image in Object.FindObjectsOfType<Image>())
                screen.AppendLine($"{image.gameObject.name}: {image.fillAmount:F2} {image.color}");
            foreach (var tip in Object.FindObjectsOfType<RootTip>())
                screen.AppendLine($"{tip.gameObject.name}: {tip.transform.position}");
            foreach (var agent in Object.FindObjectsOfType<AIStateMachine>())
            {
                var cone = agent.FieldOfViewRenderer;
                // The cone's own activeSelf picks between its decal material's color and the word
                // hidden.
                screen.AppendLine($"{agent.gameObject.name}: {agent.Animator.stateName} at {agent.transform.position}, cone {(cone.gameObject.activeSelf ? cone.GetComponent<DecalProjector>().material.color.ToString() : "hidden")}");
            }
            // A source counts as playing until its clip's length has passed since Play, so a 1 s
            // clip from Scenes stays listed for 50 frames.
            screen.AppendLine($"sounds: {string.Join(", ", Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name))}");
            screen.Append($"cameras: {string.Join(", ", Object.FindObjectsOfType<CinemachineVirtualCamera>().Select(c => $"{c.gameObject.name} {c.Priority}"))}");
            return screen.ToString();
        }

        static void Main()
        {
            Start();
            Console.WriteLine(Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // Every word after the command becomes a float, or NaN when it can't be read. The
                // invariant culture makes 0.5 parse whatever the system locale, and a NaN later
                // rejects the line.
                float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
                string command = words.FirstOrDefault();
                if (command == "quit")
                    return;
                if (command == "click" && words.Length == 2)
                {
                    if (!Click(words[1]))
                    {
                        Console.WriteLine($"No button \"{words[1]}\" is shown.");
                        continue;
                    }
                }
                else if (command == "move" && numbers.Length == 3 && !numbers.Any(float.IsNaN))
                    Move(numbers[0], numbers[1], numbers[2]);
                else if (command == "wait" && numbers.Length == 1 && !float.IsNaN(numbers[0]))
                    Run(numbers[0]);
                else
                {
                    Console.WriteLine($"Cannot read \"{line}\"; the commands are click NAME, move X Z SECONDS, wait SECONDS and quit.");
                    continue;
                }
                Console.WriteLine(Screen());
            }
        }
    }
}
