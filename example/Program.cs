/*
 * The host: builds the scene, as the engine's player loads it, and runs its frames.
 * `plugintest` as the argument runs the PluginTest screen instead.
 */
using UnityEngine;

public static class Program {
	const int GroundLayer = 8;

	static void Main(string[] args) {
		if (args.Length > 0 && args[0] == "plugintest")
			Engine.Run(() => new GameObject("PluginTest").AddComponent<PluginTest>());
		else
			Engine.Run(Scene);
	}

	public static void Scene() {
		GameObject camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(1, 0, -10);
		camera.AddComponent<Camera>().backgroundColor = new Color(0.44f, 0.77f, 0.81f);
		GUIBehaviour gui = camera.AddComponent<GUIBehaviour>();
		gui.GuiSkin = new GUISkin();
		gui.fogTexture = new Texture2D(1, 1);
		AddSound(camera, "click");
		camera.AddComponent<CameraScript>();

		for (int i = 0; i < 2; i++) {
			GameObject tile = AddBox("Ground", new Vector3(i * 10.24f, -4.5f, 0), new Vector2(10.24f, 1), new Color(0.87f, 0.85f, 0.58f), true);
			tile.tag = "Ground";
			tile.layer = GroundLayer;
			tile.AddComponent<Ground>();
		}

		for (int i = 0; i < 3; i++) {
			GameObject block = new GameObject("Block");
			block.transform.position = new Vector3(6 + i * 4, 0, 0);
			BlockScript script = block.AddComponent<BlockScript>();
			script.top = AddPipe(block, 3);
			script.bottom = AddPipe(block, -3);
		}

		GameObject particle = AddBox("particle", new Vector3(0, -20, 0), new Vector2(0.6f, 0.6f), new Color(1, 0.5f, 0), false);
		particle.AddComponent<Animator>();
		particle.AddComponent<Rigidbody2D>().gravityScale = 0;

		GameObject help = AddBox("bird_help", new Vector3(1, 2, 0), new Vector2(2, 0.5f), new Color(1, 1, 1), false);
		help.AddComponent<Help>();
		help.AddComponent<Animator>();

		GameObject bird = AddBox("Bird", new Vector3(0, 0, 0), new Vector2(0.4f, 0.4f), new Color(0.98f, 0.8f, 0.2f), true);
		PlayerController player = bird.AddComponent<PlayerController>();
		player.speed = 2;
		player.flyForce = 206.01f;
		player.whatIsGround.value = 1 << GroundLayer;
		bird.AddComponent<Animator>();
		foreach (string sound in new[] { "flap1", "flap2", "hit1", "hit2", "hit3" })
			AddSound(bird, sound);
		bird.AddComponent<Rigidbody2D>();
	}

	static GameObject AddBox(string name, Vector3 position, Vector2 size, Color color, bool solid) {
		GameObject o = new GameObject(name);
		o.transform.position = position;
		Renderer r = o.AddComponent<Renderer>();
		r.size = size;
		r.color = color;
		if (solid)
			o.AddComponent<BoxCollider2D>().size = size;
		return o;
	}

	static Transform AddPipe(GameObject block, float y) {
		GameObject pipe = AddBox("Pipe", new Vector3(0, 0, 0), new Vector2(1, 1), new Color(0.45f, 0.75f, 0.18f), true);
		pipe.layer = GroundLayer;
		pipe.transform.parent = block.transform;
		pipe.transform.localPosition = new Vector3(0, y, 0);
		pipe.transform.localScale = new Vector3(1, 10, 1);
		return pipe.transform;
	}

	static void AddSound(GameObject o, string clip) {
		o.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
	}
}
