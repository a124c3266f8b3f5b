/*
 * Turns each console line into held input: the command sets fields on Input, Host.Frame runs the
 * requested number of frames, then the keys and mouse button are released and a one-line snapshot
 * is printed. A line that fails to parse runs no frame. The loop stops when input ends or a script
 * sets Host.quit, and quit is also checked between frames.
 */
using UnityEngine;
using Object = UnityEngine.Object;

// Plays the host's part: loads the Title scene, then reads commands, runs their frames and prints a status line.
Scenes.Register();
Host.Load("Title");
Console.WriteLine("commands: wait N | hold KEYS N | mouse X Y | click [N] | scroll D");
string line;
while (!Host.quit && (line = Console.ReadLine()) != null) {
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	int frames = 1;
	try {
		// A blank line leaves no words, so words[0] throws and is reported like any other bad
		// command.
		switch (words[0]) {
			case "wait": frames = int.Parse(words[1]); break;
			case "hold":
				var keys = words[1].Split('+').Select(k => Enum.Parse<KeyCode>(k, true)).ToList();
				frames = int.Parse(words[2]);
				// Keys and count are both parsed before anything is held, so a bad key name or
				// count holds nothing; "hold w+space 10" holds W and Space for ten frames.
				keys.ForEach(k => Input.held_keys.Add(k));
				break;
			case "mouse": Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0); break;
			case "click":
				frames = words.Length > 1 ? int.Parse(words[1]) : 1;
				Input.held_mouse = true;
				break;
			case "scroll": Input.mouseScrollDelta = new Vector2(0, float.Parse(words[1])); break;
			default: throw new FormatException();
		}
	} catch (Exception) {
		Console.WriteLine($"can't read: {line}");
		continue;
	}
	for (int i = 0; i < frames && !Host.quit; i++) Host.Frame();
	Input.held_keys.Clear();
	Input.held_mouse = false;
	Console.WriteLine(Status());
}

static string Status() {
	string status = $"frame {Host.frame} {Host.scene}";
	var player = Object.FindObjectOfType<Player>();
	if (Host.scene != "Main" || player == null) return status;
	var gm = Object.FindObjectOfType<GameManager>();
	var mixer = Object.FindObjectOfType<MainSceneMusicManager>().jukebox;
	// Level gives "-" for a track the mixer holds no value for.
	string Level(string track) => mixer.GetFloat(track, out float level) ? level.ToString("F1") : "-";
	var slots = player.cube_inventory?.Select(c => c == null ? "-" : c.type.ToString().Replace("CUBE_", "")) ?? new string[0];
	return status + $" generated={Object.FindObjectOfType<LevelGenerator>().finished_generating} position={player.transform.position} facing={player.transform.forward}"
		+ $" held={player.currently_held_item} slots=[{string.Join(",", slots)}] highlight={player.highlight_cube.transform.position}"
		+ $" next_to_a_shrine={player.next_to_a_shrine} shovel_obtained={gm.shovel_obtained} sun={gm.cur_sun_value:F2}"
		+ $" in_under_world={gm.in_under_world} light={Object.FindObjectOfType<Light>().color}"
		+ $" morn={Level("track_start_morn")} night={Level("track_start_night")} underworld={Level("track_underworld")}";
}
