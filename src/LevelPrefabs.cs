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
			case "1_2":
				conveyorBelt(level);
				// One direction flag more than hints, as left after removing a hint: the editor trims it.
				level.GetComponent<Level>().tutorialSetting.isRevert = new[] { true, false };
				break;
			case "1_3":
				gateWay(level);
				break;
			case "1_4":
				slider(level);
				break;
			case "1_5":
				lineSlider(level);
				break;
			case "1_6":
				spring(level);
				break;
			case "1_7":
				obstacle<YellowObstacle>("YellowObstacle", level, ObstacleType.Yellow, RigidbodyType2D.Dynamic);
				break;
			case "1_8":
				obstacle<GreenObstacle>("GreenObstacle", level, ObstacleType.Green, RigidbodyType2D.Static);
				break;
		}
	}

	/// <summary>
	/// A belt 4 long at half size: its outline, top and bottom belts (kinematic boxes) and end
	/// wheels (kinematic circles); the belt lays them out by its length.
	/// </summary>
	static void conveyorBelt(Transform level)
	{
		ConveyorBelt belt = SceneKit.add<ConveyorBelt>("ConveyorBelt", level);
		belt.transform.localPosition = new Vector3(0, -0.5f, 0);
		belt.friction = 0.4f;
		belt.conveyorBeltSpeed = 2;
		belt.conveyorBeltSize = 0.5f;
		belt.conveyorBeltLength = 4;
		belt.decay = 0.9f;
		belt.outline = sprite("Outline", belt.transform);
		belt.outlineTop = beltPart<ConveyorBeltSquare>("OutlineTop", belt.transform, 0.45f);
		belt.outlineBottom = beltPart<ConveyorBeltSquare>("OutlineBottom", belt.transform, -0.45f);
		belt.leftCircle = beltPart<ConveyorBeltCircle>("LeftCircle", belt.transform, 0);
		belt.rightCircle = beltPart<ConveyorBeltCircle>("RightCircle", belt.transform, 0);
	}

	static T beltPart<T>(string name, Transform belt, float y) where T : Component
	{
		GameObject go = SceneKit.obj(name, belt);
		go.transform.localPosition = new Vector3(0, y, 0);
		go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		if (typeof(T) == typeof(ConveyorBeltCircle))
		{
			go.AddComponent<CircleCollider2D>();
		}
		else
		{
			go.AddComponent<BoxCollider2D>().size = new Vector2(1, 0.1f);
		}
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Two purple gates: the left one faces right, the right one up and left.
	/// </summary>
	static void gateWay(Transform level)
	{
		GateWay gw = SceneKit.add<GateWay>("GateWay", level);
		gw.hideTime = 0.5f;
		gw.gateColor = GateColor.Purple;
		gw.GateWay1Rotation = 0;
		gw.GateWay2Rotation = 135;
		gate("Gate1", gw.transform, new Vector3(-1.5f, 0.3f, 0));
		gate("Gate2", gw.transform, new Vector3(1.5f, 0.3f, 0));
	}

	/// <summary>
	/// Children as GateWay reads them: 0 FrontEdge (trigger), 1 BackEdge, 2 SpawnPoint (in front),
	/// 3-6 the colour variants in GateColor order, 7 Gush (animator, three sprites).
	/// </summary>
	static void gate(string name, Transform gateWay, Vector3 at)
	{
		GatewayObstacle g = SceneKit.add<GatewayObstacle>(name, gateWay);
		g.transform.localPosition = at;
		EdgeCollider2D front = SceneKit.add<EdgeCollider2D>("FrontEdge", g.transform);
		front.isTrigger = true;
		front.points = new[] { new Vector2(0.2f, -0.3f), new Vector2(0.2f, 0.3f) };
		front.gameObject.AddComponent<FrontEdge>();
		SceneKit.add<EdgeCollider2D>("BackEdge", g.transform).gameObject.AddComponent<BackEdge>();
		g.spawnPoint = SceneKit.obj("SpawnPoint", g.transform).transform;
		g.spawnPoint.localPosition = new Vector3(0.4f, 0, 0);
		foreach (string colour in System.Enum.GetNames(typeof(GateColor)))
		{
			Transform variant = SceneKit.obj(colour, g.transform).transform;
			sprite("Ring", variant);
			sprite("Light", variant);
		}
		g.gush = SceneKit.obj("Gush", g.transform, false);
		g.gush.AddComponent<Animator>();
		for (int i = 1; i <= 3; i++)
		{
			sprite("Gush" + i, g.gush.transform);
		}
	}

	/// <summary>
	/// A straight dotted path with its points as the editor saves them (level at the origin), and
	/// a block on it.
	/// </summary>
	static void slider(Transform level)
	{
		SpriteRenderer path = dashed("GameSlider", level, new[] { new Vector2(-1.2f, 0), new Vector2(1.2f, 0) });
		path.transform.localPosition = new Vector3(0, 0.3f, 0);
		GameSlider gs = path.gameObject.AddComponent<GameSlider>();
		gs.pathSprite = path.sprite;
		gs.speed = 1;
		gs.allPoints.AddRange(GameSlider.getDashedPositionFromSprite(path));

		SliderObstacle so = block<SliderObstacle>("SliderObstacle", level, new Vector3(0.5f, 0.4f, 0));
		so.slider = gs;
		so.pointFlag1 = SceneKit.obj("PointFlag1", so.transform);
		so.pointFlag2 = SceneKit.obj("PointFlag2", so.transform);
	}

	/// <summary>
	/// A closed rectangular line (last point on the first, as the editor saves it) and a block on it.
	/// </summary>
	static void lineSlider(Transform level)
	{
		GameObject line = SceneKit.obj("LineSlider", level);
		line.transform.localPosition = new Vector3(0, 0.3f, 0);
		line.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-1, -0.5f), new Vector2(1, -0.5f), new Vector2(1, 0.5f), new Vector2(-1, 0.5f), new Vector2(-1, -0.5f) };
		line.AddComponent<LineRenderer>();
		LineSlider ls = line.AddComponent<LineSlider>();
		ls.speed = 1;
		ls.isClosed = true;
		ls.jointSprite = sprite("LineSliderJoint", null).gameObject;
		block<LineSliderObstacle>("LineSliderObstacle", level, new Vector3(0, -0.4f, 0)).lineSlider = ls;
	}

	static T block<T>(string name, Transform level, Vector3 at) where T : Component
	{
		SpriteRenderer sr = sprite(name, level);
		sr.transform.localPosition = at;
		sr.gameObject.AddComponent<BoxCollider2D>();
		sr.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		return sr.gameObject.AddComponent<T>();
	}

	/// <summary>
	/// A free spring 2 long at 0.6 size, laid out as the editor saves it.
	/// </summary>
	static void spring(Transform level)
	{
		SpringObstacle s = SceneKit.add<SpringObstacle>("SpringObstacle", level);
		s.transform.localPosition = new Vector3(0, -1, 0);
		s.transform.localScale = Vector3.one * 0.6f;
		s.length = 2;
		s.size = 0.6f;
		s.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		s.boxCollider2D = s.gameObject.AddComponent<BoxCollider2D>();
		s.fixedJoint2D = s.gameObject.AddComponent<FixedJoint2D>();
		s.bg = sprite("Bg", s.transform);
		s.texture = sprite("Texture", s.transform);
		s.texture.sortingOrder = 1;
		s.bg.size = s.texture.size = s.boxCollider2D.size = new Vector2(2, 1);
	}

	static void obstacle<T>(string name, Transform level, ObstacleType type, RigidbodyType2D body) where T : Obstacle
	{
		T o = block<T>(name, level, new Vector3(0, -0.3f, 0));
		o.GetComponent<Rigidbody2D>().bodyType = body;
		o.obstacleType = type;
		o.shape = Shape.Square;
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
	/// A dashed line: its sprite's physics shapes are small squares, one a dash, along the path (hintPath by default).
	/// </summary>
	static SpriteRenderer dashed(string name, Transform parent, Vector2[] path = null)
	{
		path = path ?? hintPath;
		List<Vector2[]> shapes = new List<Vector2[]>();
		Vector2 dx = new Vector2(0.03f, 0);
		Vector2 dy = new Vector2(0, 0.03f);
		for (int i = 1; i < path.Length; i++)
		{
			Vector2 a = path[i - 1];
			Vector2 b = path[i];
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
