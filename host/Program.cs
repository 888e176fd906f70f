/*
 * Runs the game as a text console. After reading an optional --data path it starts the game and
 * runs two seconds of frames. Each turn then prints the exceptions logged since the previous turn,
 * prints a captured SceneView, reads one command and runs it against that same view. It then runs
 * frames for the settle time, or for the time a wait asked for. End of input, quit or exit saves
 * PlayerPrefs and returns 0.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Host
{
    // The player: starts the game, runs frames, prints what is visible and takes one command at a time from standard input.
    public static class Program
    {
        const float SettleSeconds = 1f;

        public static int Main(string[] args)
        {
            for (int i = 0; i < args.Length; ++i)
            {
                // --data takes the next argument as the persistent data path, and ++i skips that
                // argument; a --data with nothing after it is ignored. The path is set before
                // StartGame, so the game starts with it.
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    Application.persistentDataPath = args[++i];
                }
            }

            SceneBuilder.StartGame();
            // Count of EngineLoop.LoggedExceptions already printed: ReportExceptions prints only
            // the entries past it, so each exception is shown once.
            int reported = 0;
            SceneBuilder.RunFor(2f);

            while (true)
            {
                reported = ReportExceptions(reported);
                // The view stays in use for Run, so the numbers in click N and type N are those of
                // the list just printed.
                SceneView view = SceneView.Capture();
                Console.Write(view.ToString());
                Console.Write("> ");
                string line = ReadCommand();
                // Null means standard input has ended; the newline finishes the prompt line.
                if (line == null)
                {
                    Console.WriteLine();
                    break;
                }
                if (Console.IsInputRedirected)
                {
                    Console.WriteLine(line);
                }
                if (line == "quit" || line == "exit")
                {
                    break;
                }
                float seconds = SettleSeconds;
                try
                {
                    // An unknown or out-of-range command prints the usage and skips the frames, so
                    // the next turn shows the same scene.
                    if (!Run(view, line, ref seconds))
                    {
                        Console.WriteLine("? commands: click N | call HANDLER [ARG] | type N TEXT | wait SECONDS | quit");
                        continue;
                    }
                }
                catch (TargetInvocationException e)
                {
                    // A handler that call reached through reflection threw; the inner exception is
                    // its own, and frames still run.
                    Console.Error.WriteLine("script error: " + e.InnerException);
                }
                catch (FormatException e)
                {
                    // Convert.ChangeType could not turn the call argument into the handler's
                    // parameter type (call H abc for an int); the message is shown and no frames
                    // run.
                    Console.WriteLine("? " + e.Message);
                    continue;
                }
                catch (Exception e)
                {
                    // As in Unity, an exception in a button's handler is logged and the game goes on.
                    Console.Error.WriteLine("script error: " + e);
                }
                SceneBuilder.RunFor(seconds);
            }
            PlayerPrefs.Save();
            return 0;
        }

        // The next command; blank lines and # comments (in a scenario file) are skipped.
        static string ReadCommand()
        {
            string line;
            do
            {
                line = Console.ReadLine();
            }
            while (line != null && (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")));
            return line == null ? null : line.Trim();
        }

        static bool Run(SceneView view, string line, ref float seconds)
        {
            // ReadCommand never returns a blank line, so words[0] always exists; rest is
            // everything after the first word.
            string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            int n;
            switch (words[0].ToLowerInvariant())
            {
                case "click":
                    // Numbers are 1-based as printed: click 1 presses m_Buttons[0].
                    if (int.TryParse(rest, out n) && n >= 1 && n <= view.m_Buttons.Count)
                    {
                        view.m_Buttons[n - 1].Press();
                        return true;
                    }
                    return false;
                case "type":
                    {
                        string[] parts = rest.Split(new[] { ' ' }, 2);
                        if (int.TryParse(parts[0], out n) && n >= 1 && n <= view.m_Inputs.Count)
                        {
                            view.m_Inputs[n - 1].Type(parts.Length > 1 ? parts[1] : string.Empty);
                            return true;
                        }
                        return false;
                    }
                case "call":
                    {
                        string[] parts = rest.Split(new[] { ' ' }, 2);
                        SceneView.Handler handler = view.FindHandler(parts[0]);
                        if (handler == null)
                        {
                            return false;
                        }
                        ParameterInfo[] ps = handler.m_Method.GetParameters();
                        object[] values = new object[ps.Length];
                        // Only a one-parameter handler gets an argument, converted with the
                        // invariant culture: call H 2 passes 2 to an int parameter. A missing
                        // argument converts the empty string, which throws FormatException for a
                        // number type.
                        if (ps.Length == 1)
                        {
                            string arg = parts.Length > 1 ? parts[1] : string.Empty;
                            values[0] = Convert.ChangeType(arg, ps[0].ParameterType, CultureInfo.InvariantCulture);
                        }
                        handler.m_Method.Invoke(handler.m_Target, values);
                        return true;
                    }
                case "wait":
                    // float.TryParse writes straight into seconds: wait 2.5 runs about 75 frames.
                    // A negative or unreadable value returns false, so the usage is shown and no
                    // frames run.
                    return float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0f;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Prints the type name and message of each entry from index reported on, and returns the
        /// new count for the next turn.
        /// </summary>
        static int ReportExceptions(int reported)
        {
            var logged = EngineLoop.LoggedExceptions;
            for (int i = reported; i < logged.Count; ++i)
            {
                Console.Error.WriteLine("script error: " + logged[i].GetType().Name + ": " + logged[i].Message);
            }
            return logged.Count;
        }
    }
}
