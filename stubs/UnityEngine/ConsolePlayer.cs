// A plain stand-in for the Unity engine's player: the game is played here from the console, a command a line.
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class ConsolePlayer
    {
        // runs the pending scene load, then each command, printing the screen after it, until the input ends or the game quits
        public static void Run(TextReader input, TextWriter output)
        {
            Engine.RunFrame();
            string line;
            while (!Engine.quit && (line = input.ReadLine()) != null)
                output.WriteLine(Do(line) ? Screen() : "unknown command: " + line);
        }

        // feeds one command's input and runs its frames: N for "wait N", else one; false for a command it does not know
        public static bool Do(string line)
        {
            var words = line.Trim().Split(' ', 2);
            var argument = words.Length > 1 ? words[1] : "";
            var numbers = argument.Split(' ');
            int frames = 1;
            try
            {
                switch (words[0])
                {
                    case "key": Input.PressKey(argument); break;
                    case "press": Input.SetButton(argument, true); break;
                    case "release": Input.SetButton(argument, false); break;
                    case "axis": Input.SetAxis(numbers[0], Number(numbers[1])); break;
                    case "mouse": Input.mousePosition = new Vector3(Number(numbers[0]), Number(numbers[1]), 0); break;
                    case "click": GUI.Click(argument); break;
                    case "wait": frames = int.Parse(argument); break;
                    default: return false;
                }
            }
            catch (System.Exception e) when (e is System.FormatException || e is System.IndexOutOfRangeException)
            {
                return false;
            }
            for (int i = 0; i < frames && !Engine.quit; i++) Engine.RunFrame();
            return true;
        }

        static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        // the level and the time, what OnGUI drew, then each live object with a collider or a text: name, (x, y), text
        public static string Screen()
        {
            var text = new StringBuilder($"--- {Application.loadedLevelName}, time {Time.time.ToString("0.00", CultureInfo.InvariantCulture)}\n");
            foreach (var shown in Engine.screen) text.AppendLine(shown);
            foreach (var gameObject in Engine.Live())
            {
                var mesh = gameObject.GetComponent<TextMesh>();
                if (!mesh && !gameObject.GetComponent<Collider>()) continue;
                var p = gameObject.transform.position;
                text.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.00}, {2:0.00}){3}", gameObject.name, p.x, p.y, mesh ? $" \"{mesh.text}\"" : ""));
            }
            return text.ToString().TrimEnd();
        }
    }
}
