// The host's part, which the Unity engine plays: builds one scene of the scripts in code, as a scene
// file would hold it, and plays a frame of 0.02 s for each line of standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

// Reads standard input to its end: each line becomes one Scene.Play call, its status line goes to
// standard output, and unknown object names are reported on standard error.
Scene scene = new Scene();
string line;
while ((line = Console.ReadLine()) != null) {
	Console.WriteLine(scene.Play(line, Console.Error));
}

public class Scene {
	public Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();

	// Builds the scene, then loads it; lists that a scene leaves empty are empty lists.
	public Scene() {
		// Must come first, because each GameObject constructor joins the object list that NewScene
		// clears, and game time restarts at 0.
		Host.NewScene();
		GameObject player = this.Add("Player", 0, 0, 1, 0);
		player.transform.localScale = new Vector3(1, 2, 1);
		player.AddComponent<Animator>().Play("Idle");
		player.AddComponent<Rigidbody>();
		player.AddComponent<Collider>();
		player.AddComponent<Renderer>();
		ACHumanoid humanoid = player.AddComponent<ACHumanoid>();
		EntityManager playerLife = player.AddComponent<EntityManager>();
		playerLife.Damage = 2;
		playerLife.listParts = new List<GameObject>();

		GameObject sword = this.Add("Sword", 0, 0, 1, 1);
		// The sword's collider is a trigger, so a touch with it reaches both objects as
		// OnTriggerEnter or OnTriggerExit, not as a collision.
		humanoid.AttackCollider = this.Trigger(sword);
		sword.AddComponent<Sword>();
		GameObject[] volumes = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			volumes[i] = this.Add("Attack" + (i + 1), 0, 0, 0, 0);
			this.Trigger(volumes[i]);
			volumes[i].AddComponent<Attack>();
		}
		humanoid.AttackCollider1 = volumes[0];
		humanoid.AttackCollider2 = volumes[1];
		humanoid.AttackCollider3 = volumes[2];
		humanoid.AttackCollider4 = volumes[3];
		GameObject feet = this.Add("Feet", 0, 0, 0, 0);
		feet.AddComponent<Collider>();
		feet.AddComponent<FallingActivator>().AC = player;

		// Solids get a non-trigger collider, so the Player's touches with them arrive as
		// collisions. Host computes the contact point from these positions and scales: the Floor
		// box spans x 2 to 22 and y -1 to 0, so the Player at (0, 1, 0) meets it at (2, 0, 0),
		// below its feet.
		this.Solid("Floor", 12, 0, -0.5f, 0).transform.localScale = new Vector3(20, 1, 20);
		this.Solid("Ledge", 12, 0, 1, 3).transform.localScale = new Vector3(2, 2, 2);
		this.Solid("Wall", 0, 0, 1, -4).transform.localScale = new Vector3(4, 2, 1);

		GameObject enemy = this.Add("Enemy", 0, 3, 1, 3);
		EntityManager enemyLife = enemy.AddComponent<EntityManager>();
		enemyLife.TotalLife = 10;
		enemyLife.listParts = new List<GameObject>();
		// The cubes form a chain, Root under Enemy, Cube1 under Root and Cube2 under Cube1, all at
		// (3, 1, 3) on layer 13.
		GameObject parent = enemy;
		foreach (string name in new string[] { "Root", "Cube1", "Cube2" }) {
			GameObject cube = this.Solid(name, 13, 3, 1, 3);
			cube.transform.parent = parent.transform;
			cube.AddComponent<Rigidbody>();
			CubeJoint joint = cube.AddComponent<CubeJoint>();
			// True only in the first pass, where parent is still the Enemy object.
			joint.isRoot = parent == enemy;
			// P holds the cube one step up the chain; the root has none.
			joint.P = joint.isRoot ? new List<GameObject>() : new List<GameObject> { parent };
			joint.F = new List<GameObject>();
			// These shares of TotalLife add up to 100: with TotalLife 10 the tests expect 5 for
			// Root and 2.5 for each other cube.
			joint.LifePercentualOfTotal = joint.isRoot ? 50 : 25;
			enemyLife.listParts.Add(cube);
			parent = cube;
		}

		this.Add("Camera", 0, 0, 5, -8).AddComponent<CameraController>();
		GameObject fade = this.Add("Fade", 0, 0, 0, 0);
		this.Trigger(fade);
		fade.AddComponent<CameraObjectFade>();
		// Comes last, so that Awake and Start reach every component built above.
		Host.Load();
	}

	private GameObject Add(string name, int layer, float x, float y, float z) {
		GameObject o = new GameObject(name);
		o.layer = layer;
		o.transform.position = new Vector3(x, y, z);
		// Keyed by name: a second object with the same name would replace the first here, though
		// both stay in the scene.
		this.Objects[name] = o;
		return o;
	}

	private GameObject Solid(string name, int layer, float x, float y, float z) {
		GameObject o = this.Add(name, layer, x, y, z);
		o.AddComponent<Collider>();
		o.AddComponent<Renderer>();
		return o;
	}

	private Collider Trigger(GameObject o) {
		Collider c = o.AddComponent<Collider>();
		c.isTrigger = true;
		return c;
	}

	// Plays one line of input: axes (Name=value), held buttons (Name), touches that begin (A+B) or stop
	// (A-B), the Player's animator state (@State), and a last xN for N frames. Returns what it printed.
	public string Play(string line, TextWriter error) {
		// For example, "Player+Floor x30" gives the token Player+Floor and 30 frames; an empty
		// line gives no tokens and still plays one frame.
		List<string> tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
		int frames = 1;
		// Only the last token can be a frame count; int.Parse throws on a count too large for int.
		if (tokens.Count > 0 && Regex.IsMatch(tokens[tokens.Count - 1], @"^x\d+$")) {
			frames = int.Parse(tokens[tokens.Count - 1].Substring(1));
			tokens.RemoveAt(tokens.Count - 1);
		}
		Dictionary<string, float> axes = new Dictionary<string, float>();
		List<string> buttons = new List<string>();
		foreach (string token in tokens) {
			// The checks run in order: a token with one '=' is an axis, so "Horiziontal2=-1" is
			// read as an axis before its '-' could make it a touch, and "Fire1=0.4" is an axis
			// while a bare "Fire1" is a held button.
			string[] parts = token.Split('=');
			if (parts.Length == 2) {
				axes[parts[0]] = float.Parse(parts[1], CultureInfo.InvariantCulture);
			} else if (token.StartsWith("@")) {
				this.Objects["Player"].GetComponent<Animator>().Play(token.Substring(1));
			} else if ((parts = token.Split('+', '-')).Length == 2) {
				GameObject a = this.Named(parts[0], error);
				GameObject b = this.Named(parts[1], error);
				if (a != null && b != null) {
					// Touches are sent while the line is parsed, before any of its frames play.
					Host.Touch(a, b, token.Contains('+'));
				}
			} else {
				// Held through all of this line's frames, so GetButtonDown is true only in the
				// first of them, and only if the line before did not hold it too.
				buttons.Add(token);
			}
		}
		for (int i = 0; i < frames; i++) {
			Host.Frame(0.02f, axes, buttons);
		}
		return this.Status();
	}

	private GameObject Named(string name, TextWriter error) {
		// An unknown name is reported and yields null, so Play skips that touch and still plays
		// the rest of the line.
		if (!this.Objects.ContainsKey(name)) {
			error.WriteLine("no object named " + name);
			return null;
		}
		return this.Objects[name];
	}

	private string Status() {
		GameObject player = this.Objects["Player"];
		ACHumanoid humanoid = player.GetComponent<ACHumanoid>();
		// The last four flags are also the names of the attack volumes.
		string[] flags = { "Jumping", "StartJumping", "FastJumping", "Climbing", "Attack1", "Attack2", "Attack3", "Attack4" };
		// Reads each flag by reflection from ACHumanoid's bool field of that name, and lists which
		// of the objects Attack1 to Attack4 are active; time prints with two decimals, such as
		// t=0.02 after the first frame.
		string line = string.Format(CultureInfo.InvariantCulture, "t={0:F2} pos={1} vel={2} flags=[{3}] sword={4} volumes=[{5}]",
			Time.time, player.transform.position, player.rigidbody.velocity,
			string.Join(" ", flags.Where(f => (bool)typeof(ACHumanoid).GetField(f).GetValue(humanoid))),
			humanoid.AttackCollider.enabled ? "on" : "off",
			string.Join(" ", flags.Skip(4).Where(v => this.Objects[v].activeSelf)));
		foreach (string name in new string[] { "Root", "Cube1", "Cube2" }) {
			CubeJoint joint = this.Objects[name].GetComponent<CubeJoint>();
			// Adds each cube's current life with two decimals, plus "(off)" once its joint is
			// inactive, as in " Cube1=0.50(off)".
			line += string.Format(CultureInfo.InvariantCulture, " {0}={1:F2}{2}", name, joint.LifeCurrent, joint.isJointActive ? "" : "(off)");
		}
		return line + string.Format(CultureInfo.InvariantCulture, " camera={0} wall={1:F2}",
			this.Objects["Camera"].transform.position, this.Objects["Wall"].renderer.material.color.a);
	}
}
