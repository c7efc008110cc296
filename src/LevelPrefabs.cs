using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Placeholder level prefabs with blank art: any name under line_physics/levels gives a level with
/// the character and target markers, a dashed hint, the pen, and for the bonus names (99_, 100_)
/// the InterestingLevel layout. Character and target come in as Level's prefab fields.
/// </summary>
public static class LevelPrefabs
{
	// Dash spacing: 7.5 ink a unit of line, one ink a dash, so the hint costs what drawing it would.
	const float DashStep = 1 / 7.5f;

	// Level-local layout: the ball top left, the target bottom right, the hint between them.
	static readonly Vector3 characterAt = new Vector3(-1.5f, 2f, 0);
	static readonly Vector3 targetAt = new Vector3(1.3f, -2.2f, 0);
	static readonly Vector2[] hintPath = { new Vector2(-1.6f, 1.5f), new Vector2(0.2f, 0.2f), new Vector2(1.2f, -1.6f) };

	public static void Register()
	{
		EngineHost.RegisterPrefabFolder("line_physics/levels", build);
	}

	static GameObject build(string name)
	{
		GameObject go = SceneKit.obj(name);
		Level level = go.AddComponent<Level>();
		go.AddComponent<LevelInEditor>();
		level.characterPosition = SceneKit.obj("CharacterPosition", go.transform).transform;
		level.characterPosition.localPosition = characterAt;
		level.targetPosition = SceneKit.obj("TargetPosition", go.transform).transform;
		level.targetPosition.localPosition = targetAt;
		level.characterPrefab = character();
		level.targetPrefab = target();
		// TutorialSetting adds the PenController itself, so the pen has only its sprite.
		level.tutorialPen = sprite("Pen", null).gameObject;

		if (name.StartsWith("99_") || name.StartsWith("100_"))
		{
			interestingLevel(go.transform);
		}
		else
		{
			TutorialSetting ts = SceneKit.add<TutorialSetting>("Tutorial", go.transform);
			ts.tutorialType = TutorialSetting.TutorialType.OnRequest;
			ts.allDashed = new[] { dashed("Dashed", ts.transform) };
			ts.isRevert = new[] { true };
			ts.intervalTime = 0.5f;
			ts.clipTime = 2f;
			level.tutorialSetting = ts;
		}

		addLevelObjects(name, go.transform);
		return go;
	}

	/// <summary>
	/// The place for the level objects (conveyor, portal, sliders...) of the levels that have them.
	/// </summary>
	static void addLevelObjects(string name, Transform level)
	{
		switch (name)
		{
			default:
				break;
		}
	}

	static GameObject character()
	{
		GameObject go = SceneKit.obj("Character");
		go.tag = "Character";
		go.AddComponent<Rigidbody2D>();
		// A trigger until the first line releases the ball.
		go.AddComponent<CircleCollider2D>().isTrigger = true;
		Character c = go.AddComponent<Character>();
		sprite("Sprite", go.transform);
		c.faceDress = dress("Face", go.transform);
		c.monkeyDress = dress("Monkey", go.transform);
		c.pandaDress = dress("Panda", go.transform);
		c.basketballRes = new Sprite { name = "basketball" };
		c.effectCharacterBomb = effect("CharacterBomb");
		c.effectCharacterBomb2 = effect("CharacterBomb2");
		c.effectCharacterBomb3 = effect("CharacterBomb3");
		c.effectCharacterBomb4 = effect("CharacterBomb4");
		return go;
	}

	static SpriteRenderer dress(string name, Transform parent)
	{
		GameObject go = SceneKit.obj(name, parent, false);
		go.AddComponent<Animator>();
		return sprite("Dress", go.transform);
	}

	static GameObject target()
	{
		GameObject go = SceneKit.obj("Target");
		go.AddComponent<CircleCollider2D>().isTrigger = true;
		Target t = go.AddComponent<Target>();
		sprite("Sprite", go.transform);
		foreach (string figure in new[] { "Dog", "Polarbear", "Newton", "Fatsister" })
		{
			sprite(figure, go.transform, false).gameObject.AddComponent<Animator>();
		}
		GameObject solid = SceneKit.obj("TargetCollider", go.transform);
		solid.AddComponent<CircleCollider2D>();
		solid.AddComponent<TargetCollider>();
		t.basketballTryRes = new Sprite { name = "basketballTry" };
		t.bananeRes = new Sprite { name = "banana" };
		t.bambooRes = new Sprite { name = "bamboo" };
		t.effectTargetShow = effect("TargetShow");
		t.effectTargetShow2 = effect("TargetShow2");
		sprite("img", t.effectTargetShow2.transform);
		t.effectTargetHide = effect("TargetHide");
		t.effectTargetBomb = effect("TargetBomb");
		t.effectTargetBomb2 = effect("TargetBomb2");
		t.effectTargetBombBamboo = effect("TargetBombBamboo");
		return go;
	}

	static GameObject effect(string name)
	{
		return sprite(name, null).gameObject;
	}

	/// <summary>
	/// The bonus layout: its own ball, sleeping target and edges, the intro text and the final
	/// reminder with its OK button, and the hint.
	/// </summary>
	static void interestingLevel(Transform level)
	{
		InterestingLevel il = SceneKit.add<InterestingLevel>("InterestingLevel", level);
		Transform canvas = SceneKit.add<Canvas>("InterestingLevelCanvas", il.transform).transform;
		il.dynamicText = SceneKit.text("DynamicText", canvas, "Wake it up!", false).gameObject;
		il.finalRemind = SceneKit.ui("FinalRemind", canvas).gameObject;
		SceneKit.text("Text", il.finalRemind.transform, "Well done!");
		Button ok = SceneKit.button("OK", il.finalRemind.transform, il.hideFinalRemind);
		SceneKit.text("Text", ok.transform, "OK");

		Transform env = SceneKit.obj("InterestingLevelEnvironment", il.transform).transform;
		SpriteRenderer ball = sprite("InterestingLevelCharacter", env);
		ball.tag = "Character";
		ball.transform.localPosition = characterAt;
		ball.gameObject.AddComponent<CircleCollider2D>();
		ball.gameObject.AddComponent<Rigidbody2D>();
		InterestingLevelCharacter ilc = ball.gameObject.AddComponent<InterestingLevelCharacter>();
		ilc.characterImg = ball.sprite;
		ilc.radius = 0.3f;
		ilc.mass = 1f;
		ilc.friction = 0.4f;
		ilc.bounciness = 0.2f;
		ilc.physicsMaterial2D = new PhysicsMaterial2D("InterestingLevelCharacter");
		il.interestingLevelCharacter = ilc;

		SpriteRenderer sleeper = sprite("InterestingLevelTarget", env);
		sleeper.tag = "Target";
		sleeper.transform.localPosition = targetAt;
		sleeper.gameObject.AddComponent<BoxCollider2D>();
		sleeper.gameObject.AddComponent<Animator>();
		sleeper.gameObject.AddComponent<InterestingLevelTarget>();
		il.interestingLevelTarget = sleeper.gameObject;

		GameObject edges = SceneKit.obj("InterestingLevelTargetEdges", env);
		edges.AddComponent<EdgeCollider2D>();
		InterestingLevelTargetEdges e = edges.AddComponent<InterestingLevelTargetEdges>();
		e.friction = 0.4f;
		e.bounciness = 0.2f;
		e.physicsMaterial2D = new PhysicsMaterial2D("InterestingLevelTargetEdges");

		il.tutorials = new[] { dashed("Tutorial", il.transform).gameObject };
		il.tutorials[0].SetActive(false);
	}

	static SpriteRenderer sprite(string name, Transform parent, bool active = true)
	{
		SpriteRenderer sr = SceneKit.add<SpriteRenderer>(name, parent, active);
		sr.sprite = new Sprite { name = name };
		return sr;
	}

	/// <summary>
	/// A dashed hint: its sprite's physics shapes are small squares, one a dash, along hintPath.
	/// </summary>
	static SpriteRenderer dashed(string name, Transform parent)
	{
		List<Vector2[]> shapes = new List<Vector2[]>();
		Vector2 dx = new Vector2(0.03f, 0);
		Vector2 dy = new Vector2(0, 0.03f);
		for (int i = 1; i < hintPath.Length; i++)
		{
			Vector2 a = hintPath[i - 1];
			Vector2 b = hintPath[i];
			int n = (int)(Vector2.Distance(a, b) / DashStep + 0.5f);
			for (int j = 0; j < n; j++)
			{
				Vector2 c = a + (b - a) * ((j + 0.5f) / n);
				shapes.Add(new[] { c - dx - dy, c + dx - dy, c + dx + dy, c - dx + dy });
			}
		}
		SpriteRenderer sr = sprite(name, parent);
		sr.sprite.OverridePhysicsShape(shapes);
		return sr;
	}
}
