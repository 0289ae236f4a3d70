// The engine host's part: loads the menu, feeds each line of standard input to one frame as input
// (keys held, "touch X Y", "tilt X"), runs the frames on the engine stand-in and prints what the
// scripts show: a line when a level loads, the labels once every second of game time, and the quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

Engine.levels = Levels.names;
Engine.build = level => {
	Levels.Build(level);
	Console.WriteLine($"level {level} ({Application.loadedLevelName}) loaded");
};
Engine.Load(0);
for (int frame = 1; !Engine.quit && Console.ReadLine() is string line; frame++) {
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	var touches = new List<Touch>();
	Input.keys.Clear();
	Input.acceleration = Vector3.zero;
	for (int i = 0; i < words.Length; i++) {
		if (words[i] == "touch") touches.Add(new Touch { position = new Vector2(Number(words[++i]), Number(words[++i])) });
		else if (words[i] == "tilt") Input.acceleration = new Vector3(Number(words[++i]), 0, 0);
		else Input.keys.Add(words[i]);
	}
	Input.touches = touches.ToArray();
	Engine.Frame();
	if (frame % 50 == 0) {
		Console.WriteLine($"{Time.time:F0} s, {Application.loadedLevelName}: " + string.Join(", ", Engine.Active<UILabel>().Select(l => $"{l.gameObject.name} {l.text}")));
	}
}
if (Engine.quit) Console.WriteLine("quit");

static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
