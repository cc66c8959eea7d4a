// Starts the game through PlayHost in its own temp save folder, runs typed commands and captures what it prints.
using System;
using System.IO;
using System.Linq;
using FourCrush.Play;
using UnityEngine;
using Xunit;

namespace FourCrush.Tests.Game
{
    public sealed class Session : IDisposable
    {
        public readonly string Dir = Directory.CreateTempSubdirectory("fc").FullName;
        private readonly StringWriter _log = new StringWriter();
        private readonly TextWriter _console = Console.Out;

        // global: AppModel fields over the defaults (null: no saved settings); field: a saved game (see Field).
        public Session(string global = "", string field = null, bool noAds = false, bool splash = true)
        {
            if (global != null)
            {
                Write("global_config.json", "{\"Model\":{\"IsShowingNextFigure\":true,\"SoundVolume\":1" + (global == "" ? "" : "," + global) + "}}");
            }
            if (field != null)
            {
                Write("field_config.json", field);
            }
            Environment.SetEnvironmentVariable("FOURCRUSH_DATA_PATH", Dir);
            Environment.SetEnvironmentVariable("FOURCRUSH_NO_ADS", noAds ? "1" : null);
            Console.SetOut(_log);
            Engine.Reset();
            PlayHost.Setup();
            PlayHost.Start();
            if (splash)
            {
                Run("wait 2.5");
            }
        }

        public string Log => _log.ToString();

        public void Write(string file, string text) => File.WriteAllText(Path.Combine(Dir, file), text);

        public string Saved(string file) => File.ReadAllText(Path.Combine(Dir, file));

        // Runs the commands; returns what they printed.
        public string Run(params string[] lines)
        {
            int from = _log.GetStringBuilder().Length;
            foreach (var line in lines)
            {
                PlayHost.Execute(line, _log);
            }
            return _log.ToString().Substring(from);
        }

        // The field (11 lines) or a shape ("current", "next"; 4 lines) as `show` prints them.
        public string Grid(string name = "field")
        {
            var lines = Run("show").Split('\n');
            int at = Array.IndexOf(lines, name + ":");
            return string.Join("\n", lines.Skip(at + 1).Take(name == "field" ? 11 : 4));
        }

        // Rows separated by '/', each and the rest of the field filled with '.'.
        public static string Rows(string rows) =>
            string.Join("\n", (rows + new string('/', 10 - rows.Count(c => c == '/'))).Split('/').Select(row => row.PadRight(11, '.')));

        public static bool Open(string popUp) => Engine.GameObjects.Any(g => g.name.StartsWith("Popup - " + popUp + "("));

        // A saved game: the field as Rows, the shapes' 16 cells row by row (the rest empty); marks as `show` prints
        // them: R G B Y jars, * + | - bombs (red).
        public static string Field(string field, string current, string next = "B", int score = 0) =>
            "{\"IsDefaultConfig\":false,\"Score\":" + score + ",\"Cells\":" + Cells(Rows(field), 121)
            + ",\"СurrentShape\":" + Shape(current) + ",\"NextShape\":" + Shape(next) + "}";

        private static string Shape(string cells) => "{\"Offset\":{\"x\":-18,\"y\":16},\"Cells\":" + Cells(cells, 16) + "}";

        private static string Cells(string grid, int count) =>
            "[" + string.Join(",", grid.Replace("\n", "").PadRight(count, '.').Select(c =>
            {
                int colour = "RGBY".IndexOf(c) + 1, type = c == '.' ? 0 : colour > 0 ? 1 : "*+|-".IndexOf(c) + 3;
                return $"{{\"CellType\":{type},\"ElementType\":{(type == 0 ? 0 : Math.Max(colour, 1))}}}";
            })) + "]";

        public void Dispose()
        {
            string log = _log.ToString();
            Engine.Reset();
            Console.SetOut(_console);
            Environment.SetEnvironmentVariable("FOURCRUSH_NO_ADS", null);
            Directory.Delete(Dir, true);
            Assert.DoesNotContain("Exception", log);
        }
    }
}
