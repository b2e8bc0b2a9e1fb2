using UnityEngine;

// Track modules, pickups and obstacles as prefabs (blank placeholders for art), plus the game scene's starting module and character.
// Modules run along local +x for LENGTH units; lanes are 1 unit apart: 0 left (z +1), 1 centre (z 0), 2 right (z -1).
public static class Modules {
	static readonly string[] NORMAL = { "module_1", "module_2", "module_3", "module_4" };
	const float LENGTH = 30f;
	const int POINTS = 7;         // path points per lane, 5 apart; point 4 (x 20) is the dummy of a gap lane
	const float HAZARD_X = 17f;   // hazards start here, more than 1 s after entering a module
	static readonly Vector3 OBSTACLE = new Vector3(0.4f, 0.3f, 0.6f);
	static GameObject obstacle;

	public static void register() {
		obstacle = Host.makePrefab(() => {
			GameObject go = new GameObject("obstacle_stone");
			hazard<CollisionObject>("Stone", go, new Vector3(0, OBSTACLE.y / 2, 0), OBSTACLE, DeathType.Collide);
			return go;
		});
		Host.addResource("Obstacles/obstacle_stone", obstacle);
		Host.addResource("red_cherry", Host.makePrefab(() => cherry("red_cherry", CherryType.RED)));
		Host.addResource("yellow_cherry", Host.makePrefab(() => cherry("yellow_cherry", CherryType.YELLOW)));
		Host.addResource("GreenCherry", Host.makePrefab(() => powerUp("GreenCherry", PowerUp.PowerUpType.GREEN_CHERRY)));
		Host.addResource("Magnet", Host.makePrefab(() => powerUp("Magnet", PowerUp.PowerUpType.MAGNET)));
		Host.addResource("Melon", Host.makePrefab(() => powerUp("Melon", PowerUp.PowerUpType.MELON)));
		Host.addResource("Flash", Host.makePrefab(() => powerUp("Flash", PowerUp.PowerUpType.FLASH)));
		add("module_1", NORMAL, true, true, -1, -1);
		add("module_2", NORMAL, true, true, 0, -1);
		add("module_3", NORMAL, true, true, -1, 1);
		add("module_4", NORMAL, true, true, 2, -1);
		add("moduleTransition", NORMAL, true, false, -1, -1);
		add("moduleRestart", new string[] { "module_1" }, false, false, -1, -1);
		add("moduleTutorial_1", new string[] { "moduleTutorial_2" }, true, false, -1, -1, TutorialParts.GO_LEFT, TutorialParts.GO_RIGHT);
		add("moduleTutorial_2", NORMAL, true, false, -1, 1, TutorialParts.JUMP, TutorialParts.ENDING);
	}

	// The scene's first module (at the origin, along +x); its one next module is swapped for moduleTutorial_1 until the tutorial is passed.
	public static GameObject startingModule() {
		GameObject go = module("StartingModule", new string[] { "module_1" }, false, false, -1, -1);
		go.GetComponent<Module>().startingModule = true;
		return go;
	}

	// Character (Rigidbody, Character, facing +x) > Body (BoxCollider tagged Player, lifted on jump) > Model (rolls) > Eyes; Body > Aura, Engine (off).
	public static GameObject character() {
		GameObject root = new GameObject("Character");
		root.AddComponent<Rigidbody>().isKinematic = true;
		Character c = root.AddComponent<Character>();
		c.body = Build.box("Body", root, new Vector3(0, 0.25f, 0), new Vector3(0.4f, 0.4f, 0.4f));
		c.body.tag = "Player";
		c.model = Build.obj("Model", c.body, Vector3.zero);
		c.eyes = Build.obj("Eyes", c.model, new Vector3(0, 0.1f, 0.15f));
		c.aura = Build.obj("Aura", c.body, Vector3.zero);
		c.engine = Build.obj("Engine", c.body, new Vector3(0, 0, -0.25f));
		c.aura.SetActive(false);
		c.engine.SetActive(false);
		root.transform.rotation = Quaternion.Euler(0, 90, 0);
		return root;
	}

	static void add(string name, string[] next, bool fruit, bool extras, int gapLane, int obstacleLane, params TutorialParts[] parts) {
		Host.addResource("Modules/" + name, Host.makePrefab(() => module(name, next, fruit, extras, gapLane, obstacleLane, parts)));
	}

	static float laneZ(int lane) { return 1 - lane; }

	// extras: random obstacle positions and power-up positions; gapLane/obstacleLane -1 for none; tutorial parts at x 10 and 28.
	static GameObject module(string name, string[] next, bool fruit, bool extras, int gapLane, int obstacleLane, params TutorialParts[] parts) {
		GameObject root = new GameObject(name);
		Module m = root.AddComponent<Module>();
		m.possibleNextModules = (string[])next.Clone();
		m.transitionNextModule = "moduleTransition";
		m.restartModule = "moduleRestart";
		m.pathObj = new GameObject[3];
		m.fruitObj = new GameObject[fruit ? 3 : 0];
		for(int lane = 0; lane < 3; lane++) {
			m.pathObj[lane] = Build.obj("Path" + lane, root, Vector3.zero);
			m.pathObj[lane].AddComponent<Path>();
			for(int i = 0; i < POINTS; i++)
				point(m.pathObj[lane], new Vector3(i * LENGTH / (POINTS - 1), 0, laneZ(lane)), lane == gapLane && i == 4);
			if(!fruit) continue;
			m.fruitObj[lane] = Build.obj("Fruit" + lane, root, Vector3.zero);
			m.fruitObj[lane].AddComponent<FruitPath>();
			for(float x = 1.5f; x < LENGTH; x += 1.5f)
				point(m.fruitObj[lane], new Vector3(x, 0.25f, laneZ(lane)), lane == gapLane && x > 14 && x < 26);
		}
		int a = (gapLane + 1) % 3;   // a free lane beside the gap
		m.powerUpPositionObj = new GameObject[0];
		if(extras) {
			m.obstaclePositionsObj = Build.obj("ObstaclePositions", root, Vector3.zero);
			Build.obj("Position0", m.obstaclePositionsObj, new Vector3(HAZARD_X + 2, 0, laneZ(a)));
			Build.obj("Position1", m.obstaclePositionsObj, new Vector3(HAZARD_X + 10, 0, laneZ((a + 1) % 3)));
			m.powerUpPositionObj = new GameObject[] { Build.obj("PowerUp0", root, new Vector3(9, 0.25f, laneZ(a))), Build.obj("PowerUp1", root, new Vector3(13, 0.25f, laneZ(2 - a))) };
		}
		m.obstaclesPrefabs = new GameObject[] { obstacle };
		PathTaken pt = across<PathTaken>("PathTaken", root, LENGTH / 2);
		pt.nextModulePosition = Build.obj("NextModulePosition", root, new Vector3(LENGTH, 0, 0));
		m.pathTaken = new PathTaken[] { pt };
		m.collisionObject = obstacleLane < 0 ? new CollisionObject[0] : new CollisionObject[] {
			hazard<CollisionObject>("Obstacle", root, new Vector3(HAZARD_X + 5, OBSTACLE.y / 2, laneZ(obstacleLane)), OBSTACLE, DeathType.Collide) };
		m.bridgeFall = gapLane < 0 ? new BridgeFall[0] : new BridgeFall[] {
			hazard<BridgeFall>("Gap", root, new Vector3(HAZARD_X + 3.5f, 0.1f, laneZ(gapLane)), new Vector3(7, 0.4f, 0.6f), gapLane == 0 ? DeathType.FallLeft : gapLane == 2 ? DeathType.FallRight : DeathType.FallForward) };
		for(int k = 0; k < parts.Length; k++)
			across<TutorialTrigger>("Tutorial_" + parts[k], root, 10 + 18 * k).part = parts[k];
		return root;
	}

	static void point(GameObject parent, Vector3 pos, bool dummy) {
		Build.obj("Point", parent, pos).AddComponent<PathPoint>().isDummy = dummy;
	}

	// A trigger box across all three lanes, tall enough for a jump.
	static T across<T>(string name, GameObject parent, float x) where T : Component {
		return Build.box(name, parent, new Vector3(x, 0.5f, 0), new Vector3(0.5f, 2f, 3.4f), true).AddComponent<T>();
	}

	static T hazard<T>(string name, GameObject parent, Vector3 pos, Vector3 size, DeathType dt) where T : CollisionObject {
		T h = Build.box(name, parent, pos, size, true).AddComponent<T>();
		h.deathType = dt;
		return h;
	}

	static GameObject cherry(string name, CherryType type) {
		GameObject go = Build.box(name, null, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f), true);
		go.AddComponent<Cherry>().type = type;
		return go;
	}

	static GameObject powerUp(string name, PowerUp.PowerUpType type) {
		GameObject go = Build.box(name, null, Vector3.zero, new Vector3(0.4f, 0.4f, 0.4f), true);
		PowerUp p = go.AddComponent<PowerUp>();
		p.powerUpType = type;
		p.particleStay = Build.obj("ParticleStay", go, Vector3.zero).AddComponent<ParticleEmitter>();
		// Pickup effects: the melon's burst, and the flash's trail, whose emitter stays off until it is picked up.
		if(type == PowerUp.PowerUpType.MELON) p.particleGet = Build.obj("ParticleGet", go, Vector3.zero).AddComponent<ParticleEmitter>();
		if(type == PowerUp.PowerUpType.FLASH) {
			p.trailsGet = Build.obj("TrailsGet", go, Vector3.zero).AddComponent<ActivateTrailParticles>();
			p.trailsGet.gameObject.AddComponent<ParticleEmitter>().emit = false;
		}
		return go;
	}
}
