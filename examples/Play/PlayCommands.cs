// The start's typed commands (it does the player's part): wait, click, drag, pause, show, quit, each followed by a frame.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using FourCrush.Scenes.Game;
using FourCrush.Scenes.Game.States;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace FourCrush.Play
{
    public static partial class PlayHost
    {
        // Runs one command, then one frame; false on quit.
        public static bool Execute(string line, TextWriter output)
        {
            // Passing a null separator array splits on any whitespace, and RemoveEmptyEntries
            // drops the gaps. So "  click   Play " gives ["click","Play"], and a blank line gives
            // an empty array, which makes the command "".
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : "";
            // quit calls Engine.Quit and returns false before any frame runs, which ends the
            // caller's read loop.
            if (command == "quit")
            {
                Engine.Quit();
                return false;
            }
            // A failing command is caught here, so the frame below still runs and the session
            // carries on.
            try
            {
                Dispatch(command, words, output);
            }
            catch (Exception e)
            {
                Debug.LogException(e); // as Unity's event system: a handler's exception is logged, the game goes on
            }
            // Every command except quit advances exactly one frame here, including blank, unknown
            // and failed ones.
            Engine.Frame();
            return true;
        }

        /// <summary>
        /// A command is matched by its name and its word count together. A known name with the
        /// wrong number of words, or a wait whose seconds don't parse, falls through to the usage
        /// line. An empty command prints nothing.
        /// </summary>
        private static void Dispatch(string command, string[] words, TextWriter output)
        {
            // The seconds are parsed with the invariant culture, so "wait 1.5" means one and a
            // half seconds whatever the machine's locale is.
            if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            {
                Engine.RunSeconds(seconds);
            }
            else if (command == "click" && words.Length == 2)
            {
                Click(words[1], output);
            }
            else if (command == "drag" && words.Length == 3)
            {
                Drag(words[1], words[2], output);
            }
            else if (command == "pause" && words.Length == 1)
            {
                Engine.Pause();
            }
            else if (command == "show" && words.Length == 1)
            {
                Show(output);
            }
            else if (command != "")
            {
                output.WriteLine("usage: wait S | click NAME | drag NAME TO | pause | show | quit");
            }
        }

        /// <summary>
        /// Returns true and prints a notice when there is no current EventSystem or it isn't active
        /// and enabled. Click and drag then send no events at all.
        /// </summary>
        private static bool InputBlocked(TextWriter output)
        {
            var eventSystem = EventSystem.current;
            if (eventSystem != null && eventSystem.isActiveAndEnabled)
            {
                return false;
            }
            output.WriteLine("blocked: no enabled EventSystem takes input");
            return true;
        }

        private static void Click(string name, TextWriter output)
        {
            if (InputBlocked(output))
            {
                return;
            }
            // Among matching buttons that are active, enabled and interactable, the largest
            // instance ID wins, as in Find. A disabled or non-interactable button is skipped, so
            // clicking it reports no such object.
            Button found = null;
            foreach (var gameObject in Engine.GameObjects)
            {
                var button = gameObject.GetComponent<Button>();
                if (button != null && button.isActiveAndEnabled && button.interactable && Matches(gameObject, name)
                    && (found == null || gameObject.GetInstanceID() > found.gameObject.GetInstanceID()))
                {
                    found = button;
                }
            }
            if (found == null)
            {
                output.WriteLine("no such object: " + name);
                return;
            }
            // OnPointerClick is called on the button directly, with no raycast, so whatever
            // overlaps the button on screen does not affect the click.
            found.OnPointerClick(new PointerEventData(EventSystem.current));
        }

        // Drags by finger from NAME's position to TO's centre: begin and a drag at the start (one frame, as Unity's
        // input module sends them), a frame, a drag at TO, a frame, let go.
        private static void Drag(string name, string to, TextWriter output)
        {
            // Both names are looked up before the early return, so each one that is missing gets
            // its own message.
            var source = Find(name, output);
            var target = Find(to, output);
            if (source == null || target == null || InputBlocked(output))
            {
                return;
            }
            // The target must have a RectTransform. Otherwise the cast throws, and Execute logs
            // the exception and still runs its frame.
            var rect = (RectTransform)target.transform;
            // The rect's position is its pivot point, so the centre is the pivot shifted by (0.5 -
            // pivot) times the size, with sizeDelta taken as the size. Example: pivot (0,1), size
            // 280x280, position (0,-520) gives centre (0 + 0.5*280, -520 - 0.5*280) = (140,-660).
            var centre = new Vector2(rect.position.x + (0.5f - rect.pivot.x) * rect.sizeDelta.x, rect.position.y + (0.5f - rect.pivot.y) * rect.sizeDelta.y);
            // The drag starts at the source's pivot position, not at its centre.
            var data = new PointerEventData(EventSystem.current) { position = source.transform.position };
            Array.ForEach(source.GetComponents<IBeginDragHandler>(), handler => handler.OnBeginDrag(data));
            Array.ForEach(source.GetComponents<IDragHandler>(), handler => handler.OnDrag(data));
            Engine.Frame();
            // The same event object is moved and reused, so OnEndDrag also receives the target
            // centre as its position.
            data.position = centre;
            Array.ForEach(source.GetComponents<IDragHandler>(), handler => handler.OnDrag(data));
            Engine.Frame();
            Array.ForEach(source.GetComponents<IEndDragHandler>(), handler => handler.OnEndDrag(data));
        }

        // The newest active object named NAME or whose path ends in "/NAME".
        private static GameObject Find(string name, TextWriter output)
        {
            GameObject found = null;
            foreach (var gameObject in Engine.GameObjects)
            {
                // Inactive objects are ignored even when their name matches. Among active matches,
                // the largest instance ID is kept.
                if (gameObject.activeInHierarchy && Matches(gameObject, name) && (found == null || gameObject.GetInstanceID() > found.GetInstanceID()))
                {
                    found = gameObject;
                }
            }
            if (found == null)
            {
                output.WriteLine("no such object: " + name);
            }
            return found;
        }

        /// <summary>
        /// Matches an exact name, or a path suffix such as "Menu/Play". The leading "/" keeps
        /// "Play" from matching an object named "AutoPlay".
        /// </summary>
        private static bool Matches(GameObject gameObject, string name) =>
            gameObject.name == name || PathOf(gameObject).EndsWith("/" + name, StringComparison.Ordinal);

        /// <summary>
        /// Builds the path from the root down, joining names with "/", for example
        /// "Canvas/Menu/Play".
        /// </summary>
        private static string PathOf(GameObject gameObject)
        {
            var parent = gameObject.transform.parent;
            return parent == null ? gameObject.name : PathOf(parent.gameObject) + "/" + gameObject.name;
        }

        private static void Show(TextWriter output)
        {
            foreach (var gameObject in Engine.GameObjects)
            {
                if (PathOf(gameObject).StartsWith("[POOL]", StringComparison.Ordinal))
                {
                    continue; // the pool lies outside the canvas: no player sees it
                }
                // Each active and enabled Text is printed with its full path, while buttons below
                // are printed by name only.
                foreach (var text in gameObject.GetComponents<Text>())
                {
                    if (text.isActiveAndEnabled)
                    {
                        output.WriteLine($"text {PathOf(gameObject)}: {text.text}");
                    }
                }
                var button = gameObject.GetComponent<Button>();
                if (button != null && button.isActiveAndEnabled)
                {
                    output.WriteLine($"button {gameObject.name} [{(button.interactable ? "pressable" : "disabled")}]");
                }
            }
            var field = UnityEngine.Object.FindObjectOfType<FieldComponent>();
            // The grids are printed only in the Game scene and only when a FieldComponent exists;
            // text and buttons are printed in every scene.
            if (SceneManager.GetActiveScene().name != "Game" || field == null)
            {
                return;
            }
            // The widths match the array lengths that PlayHost.Setup sets: 121 field cells form 11
            // rows of 11, and 16 shape cells form 4 rows of 4.
            output.Write("field:\n" + Grid(field.Cells, 11) + "current:\n" + Grid(field.CurrentShapeComponent.Cells, 4));
            // The next shape is printed only while its object is active in the hierarchy.
            if (field.NextShapeComponent.gameObject.activeInHierarchy)
            {
                output.Write("next:\n" + Grid(field.NextShapeComponent.Cells, 4));
            }
        }

        // '.' empty, R G B Y the four colours, * bomb, + cross bomb, | vertical, - horizontal, @ power bomb.
        private static string Grid(CellComponent[] cells, int width)
        {
            var grid = new StringBuilder();
            for (int k = 0; k < cells.Length; k++)
            {
                var data = cells[k].Data;
                // A cell with no data counts as empty.
                var type = data == null ? CellType.EMPTY : data.CellType;
                // Elements index ".RGBY" by ElementType, so RED (1) gives 'R'. Other cells index
                // ".E@*+|-" by CellType, so BOMB (3) gives '*' and HORIZONTAL_BOMB (6) gives '-'.
                grid.Append(type == CellType.ELEMENT ? ".RGBY"[(int)data.ElementType] : ".E@*+|-"[(int)type]);
                // A newline follows every width-th cell; with width 4 that is after cells 3, 7, 11
                // and 15.
                if (k % width == width - 1)
                {
                    grid.Append('\n');
                }
            }
            return grid.ToString();
        }
    }
}
