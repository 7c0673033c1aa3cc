// The scene's part, which Unity's scene files would hold: the build's levels and the objects each
// level puts in, laid out as the scripts expect them.
using UnityEngine;

public static class Scenes
{
	public static readonly string[] Levels =
	{
		"OpeningScene", "MainScene", "GameOverScene", "EndingScene", "TrialClearScene", "FullClearScene",
		"Stage1101", "Stage1201", "Stage1301", "Stage1401", "Stage1501", "Stage1601",
	};

	// MainSceneGUI's inspector labels: trial stages 6 to 1, title, full play, quit, delete all,
	// then back, execute, delete this record, cancel, yes.
	public static readonly string[] Menu =
	{
		"すてーじ 6", "すてーじ 5", "すてーじ 4", "すてーじ 3", "すてーじ 2", "すてーじ 1",
		"いお と なお", "ふる ぷれい", "おわる", "ぜんぶ けす",
		"もどる", "はじめる", "きろく を けす", "やめる", "はい",
	};

	public static void Put(string level)
	{
		MainCamera();
		switch (level)
		{
		case "OpeningScene":
			new GameObject("OpeningGUI").AddComponent<OpeningGUI>();
			break;
		case "MainScene":
			Engine.Put<MainSceneGUI>(new GameObject("MainSceneGUI"), gui => gui.menu = Menu);
			break;
		case "GameOverScene":
			new GameObject("GameOverGUI").AddComponent<GameOverGUI>();
			break;
		case "EndingScene":
			new GameObject("EndingGUI").AddComponent<EndingGUI>();
			break;
		case "TrialClearScene":
			new GameObject("TrialClearGUI").AddComponent<TrialClearGUI>();
			break;
		case "FullClearScene":
			new GameObject("FullClearGUI").AddComponent<FullClearGUI>();
			break;
		default:
			Floor();
			Io(new Vector3(0, 0.5f, 0));
			GameObject pom = Character("Pom", new Vector3(4, 0.5f, 2));
			View<PomView>(pom);
			pom.AddComponent<PomLogic>();
			break;
		}
	}

	public static GameObject MainCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 3, -6);
		camera.AddComponent<Camera>();
		return camera;
	}

	// A floor: a collider without a Rigidbody, its top at y = 0.
	public static GameObject Floor()
	{
		GameObject floor = new GameObject("Floor");
		floor.transform.position = new Vector3(0, -0.5f, 0);
		floor.AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
		return floor;
	}

	// A body: a Rigidbody and a collider, the root that a logic goes on.
	public static GameObject Character(string name, Vector3 position)
	{
		GameObject root = new GameObject(name);
		root.transform.position = position;
		root.AddComponent<Rigidbody>();
		root.AddComponent<SphereCollider>();
		return root;
	}

	// A sprite child: a MeshFilter, a renderer with a material, a 4x4 TextureCell and the view.
	public static T View<T>(GameObject parent) where T : Component
	{
		return Sprite(parent, "View", 4).AddComponent<T>();
	}

	// A child with a trigger collider, such as a barrier.
	public static GameObject Barrier(GameObject parent, string name)
	{
		GameObject barrier = Child(parent, name);
		barrier.AddComponent<SphereCollider>().isTrigger = true;
		return barrier;
	}

	public static GameObject Io(Vector3 position)
	{
		GameObject io = Character("Io", position);
		Barrier(io, "IoBarrierView").GetComponent<SphereCollider>().radius = 1;
		View<IoView>(io);
		Sprite(io, "LifeRing", 8).AddComponent<IoLifeRingLogic>();
		io.AddComponent<IoLogic>();
		io.AddComponent<IoGUI>();
		return io;
	}

	public static GameObject Sprite(GameObject parent, string name, int cells)
	{
		GameObject sprite = Child(parent, name);
		sprite.AddComponent<MeshFilter>();
		sprite.AddComponent<MeshRenderer>().sharedMaterial = new Material(null);
		TextureCell cell = sprite.AddComponent<TextureCell>();
		cell.verticalCount = cells;
		cell.horizontalCount = cells;
		return sprite;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.position = parent.transform.position;
		return child;
	}
}
