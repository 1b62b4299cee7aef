// The game scene's prefabs, built in code as Unity's prefab assets would hold them: GameObjects with their real
// components and blank art. Made once and kept across scene loads (as assets are); made again after Host.Reset.
using UnityEngine;

namespace Game
{
	public sealed class GamePrefabs
	{
		/// <summary>
		/// There is one set for every scene load, since the objects outlive the scene.
		/// </summary>
		static GamePrefabs made;

		// the player's ball and the effects objects leave behind
		public GameObject DropBall, DeathEffect, Dust, StunEffect, Slam, Platform;
		// gizmos (children of the object they edit)
		public GameObject DragGizmo, RotateGizmo, StartGizmo, CameraGizmo, ObstacleGizmo, ScaleGizmo, InitialGizmo, HorizontalGizmo;
		// LoadGame's lists: the tools (2 to 6: the characters' own, Bundi to Meana), obstacles, allies and pens
		public GameObject[] Tools, Obstacles, Allies, Pens;
		// the editor's background choices
		public GameObject[] Locations;

		public static GamePrefabs Get()
		{
			// Unity's == is true for a destroyed object, so once Host.Reset has removed DropBall
			// the whole set is made again.
			if (made == null || made.DropBall == null)
				made = new GamePrefabs();
			return made;
		}

		GamePrefabs()
		{
			// The gizmos come first because every object below takes them into its Gizmos lists.
			// Likewise the effects and Platform come before the ball and enemies that hold them.
			DragGizmo = Gizmo<ConstrainedDragGizmo>("DragGizmo");
			RotateGizmo = Gizmo<RotateGizmo>("RotateGizmo");
			StartGizmo = Gizmo<StartRotateScaleGizmo>("StartGizmo");
			CameraGizmo = Gizmo<ConstrainedCameraGizmo>("CameraGizmo");
			ObstacleGizmo = Gizmo<ObstacleRotateScaleGizmo>("ObstacleGizmo");
			ScaleGizmo = Gizmo<RotateAndScaleGizmo>("ScaleGizmo");
			InitialGizmo = Gizmo<InitialRotateScaleGizmo>("InitialGizmo");
			HorizontalGizmo = Gizmo<HorizontalDragGizmo>("HorizontalGizmo");
			// nearer the camera than the drag gizmo (its Start puts it at z -0.5), so that a grab of the object being edited picks them
			InitialGizmo.GetComponent<IGizmo>().initialDistance = -1f;
			HorizontalGizmo.GetComponent<IGizmo>().initialDistance = -1f;

			DeathEffect = Effect("DeathEffect");
			Dust = Effect("Dust");
			StunEffect = Effect("StunEffect");
			Slam = Effect("Slam");
			Platform = Prefab(Make("Platform", "Untagged", new Vector3(3f, 0.5f, 1f)));
			DropBall = MakeDropBall();

			GameObject principal = PowerfulPrincipal();
			// The one principal object fills both index 4 and index 5, so any change to it reaches
			// both characters' tools.
			Tools = new GameObject[]
			{
				Tool("FulcrumTool", new Vector3(8f, 1f, 1f)),
				Tool("RampTool", new Vector3(12f, 1f, 1f)),
				Tool("BunnySpring", new Vector3(2f, 2f, 1f)),
				StarAccelerator(),
				principal,
				principal,
				EvilScienceTeacher(),
			};
			// Only the flying enemy carries InitialDirectionScript, so it is the only one that
			// saves a magnitude and rotation.
			Obstacles = new GameObject[]
			{
				Enemy("StationaryJanitorTool", AnimateEnemy.EnemyName.JANITOR),
				Enemy("StationaryCoachTool", AnimateEnemy.EnemyName.COACH),
				Enemy("StationaryLunchLadyTool", AnimateEnemy.EnemyName.LUNCHLADY),
				Enemy("StationaryHallMonitor", AnimateEnemy.EnemyName.BOYHALLMONITOR),
				Enemy("StationaryHallMonitorGirl", AnimateEnemy.EnemyName.GIRLHALLMONITOR),
				MovingEnemy("MovingJanitorTool", AnimateEnemy.EnemyName.JANITOR),
				MovingEnemy("MovingCoachTool", AnimateEnemy.EnemyName.COACH),
				FlyingEnemy("FlyingScienceTeacher", AnimateEnemy.EnemyName.SCIENTIST),
				BreakBlock(),
			};
			Allies = new GameObject[] { PortalPair(), CrushAlly(), NurseAlly() };
			Pens = new GameObject[] { FreehandPen(), PolygonPen(), TubePen() };
			Locations = new GameObject[] { Location("outdoor", "small", 1), Location("hallway", "medium", 2), Location("lair", "large", 3) };
		}

		// ---- building blocks ----

		internal static Texture2D Art(string path)
		{
			// Returns null when nothing is at the path or the asset there is not a texture.
			return Resources.Load(path) as Texture2D;
		}

		internal static AudioClip Sound(string path)
		{
			// A path with no clip throws, because the first element of an empty result is read.
			return Resources.LoadAll(path, typeof(AudioClip))[0] as AudioClip;
		}

		static GameObject Make(string name, string tag, Vector3 scale)
		{
			GameObject go = new GameObject(name);
			go.tag = tag;
			go.transform.localScale = scale;
			// Every object gets a MeshRenderer, so Effect and the scene can reach its renderer
			// without a null check.
			go.AddComponent<MeshRenderer>();
			return go;
		}

		static GameObject Child(GameObject parent, string name, Vector3 localPosition, Vector3 localScale)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			child.transform.localPosition = localPosition;
			child.transform.localScale = localScale;
			child.AddComponent<MeshRenderer>();
			return child;
		}

		static GameObject Prefab(GameObject go)
		{
			Host.MakePrefab(go);
			return go;
		}

		// The gizmos an object is edited with in view (play) and edit (editor) mode; the last of each is the one a first grab
		// uses. A gizmo is a child of its object: grabbing the object again picks the first gizmo (OnClickScript's nearest).
		internal static void Gizmos(GameObject go, GameObject[] view, GameObject[] edit)
		{
			GizmoHelper helper = go.AddComponent<GizmoHelper>();
			helper.supportedGizmosInView = Of(view);
			// An empty list leaves the default null; the enemies, allies and pens pass an empty
			// view list.
			helper.defaultGizmoInView = view.Length > 0 ? view[view.Length - 1].GetComponent<IGizmo>() : null;
			helper.supportedGizmosInEdit = Of(edit);
			helper.defaultGizmoInEdit = edit.Length > 0 ? edit[edit.Length - 1].GetComponent<IGizmo>() : null;
		}

		static IGizmo[] Of(GameObject[] gizmos)
		{
			IGizmo[] result = new IGizmo[gizmos.Length];
			for (int i = 0; i < gizmos.Length; i++)
				result[i] = gizmos[i].GetComponent<IGizmo>();
			return result;
		}

		// A gizmo is picked by its collider (tag "Gizmo") and handles the mouse while its object is edited.
		static GameObject Gizmo<T>(string name) where T : IGizmo
		{
			GameObject go = Make(name, "Gizmo", Vector3.one);
			// The collider is a trigger, so the gizmo can be picked but never pushes the ball.
			go.AddComponent<BoxCollider>().isTrigger = true;
			go.AddComponent<T>();
			return Prefab(go);
		}

		static GameObject Effect(string name)
		{
			GameObject go = Make(name, "Untagged", Vector3.one);
			go.renderer.material.mainTexture = Art("Textures/Effects/" + name);
			go.AddComponent<DestroyInEditMode>();
			return Prefab(go);
		}

		// ---- the player ----

		GameObject MakeDropBall()
		{
			GameObject ball = Make("DropBall", "Player", new Vector3(2f, 2f, 2f));
			ball.AddComponent<SphereCollider>();
			ball.AddComponent<Rigidbody>();
			RenderCharacter render = ball.AddComponent<RenderCharacter>();
			render.timePerAnimationFrameHead = new float[] { 0.2f, 0.2f, 0.2f, 0.2f, 0.2f };
			render.loopActiveAnim = new bool[] { true, false, true, false, true };
			OnDeathScript death = ball.AddComponent<OnDeathScript>();
			death.deathEffectPrefab = DeathEffect;
			death.deathEffectDuration = 1f;
			death.soundClipDeath = Sound("Sounds/death");
			ball.AddComponent<OutOfBounds>();
			ball.AddComponent<CheckAtRest>();
			OnBounce bounce = ball.AddComponent<OnBounce>();
			bounce.soundClipBoundary = Sound("Sounds/boundary");
			bounce.soundClipObject = Sound("Sounds/bounce");
			ball.AddComponent<OnCollision>();
			ball.AddComponent<SoundFX>().soundFX = Sound("Sounds/atrest");
			ball.AddComponent<PlayerDestruct>();
			ball.AddComponent<GroundSlam>().slamPrefab = Slam;
			// The Sparkles effect is made only here and is kept in no field of its own.
			ball.AddComponent<AccelerateParticles>().sparklesPrefab = Effect("Sparkles");
			ball.AddComponent<FireProjectileScript>();
			ball.AddComponent<ObstacleSlam>().slamPrefab = Slam;
			ball.AddComponent<RenderInvisibility>();
			// the characters' heads (AbilityActive) and feet (AbilityPassive); InitLevel activates the chosen ones
			ball.AddComponent<BundiActive>().projectilePrefab = Projectile();
			ball.AddComponent<DeevahActive>();
			ball.AddComponent<DjaneActive>();
			ball.AddComponent<MartiaActive>();
			ball.AddComponent<MeanaActive>();
			ball.AddComponent<BundiPassive>();
			ball.AddComponent<DeevahPassive>();
			ball.AddComponent<DjanePassive>();
			ball.AddComponent<MartiaPassive>();
			ball.AddComponent<MeanaPassive>();
			// The ball's parts are 0.3 apart in y, just in front of it at z -0.1.
			Child(ball, "Head", new Vector3(0f, 0.3f, -0.1f), new Vector3(0.6f, 0.4f, 1f));
			Child(ball, "Body", new Vector3(0f, 0f, -0.1f), new Vector3(0.6f, 0.4f, 1f));
			Child(ball, "Feet", new Vector3(0f, -0.3f, -0.1f), new Vector3(0.6f, 0.3f, 1f));
			GameObject crown = Child(ball, "SpinningCrownTrigger", new Vector3(0f, 0.6f, 0f), new Vector3(0.5f, 0.5f, 0.5f));
			crown.AddComponent<SphereCollider>().isTrigger = true;
			crown.AddComponent<Rotation>().speed = 5f;
			return Prefab(ball);
		}

		// What Bundi's head throws (FireProjectileScript); stopGame removes the projectiles (layer 15).
		static GameObject Projectile()
		{
			GameObject go = Make("Projectile", "Projectile", new Vector3(0.5f, 0.5f, 0.5f));
			go.layer = 15;
			go.AddComponent<SphereCollider>();
			go.AddComponent<Rigidbody>().useGravity = false;
			return Prefab(go);
		}

		// ---- tools (toolbar; tag "Tool") ----

		// A placed tool: part of the solution (EntityComponent), dragged and turned in view and edit mode,
		// removed on OnDeath. Tools stand still during a run: they keep no state for the replay.
		GameObject ToolBase(string name, Vector3 scale)
		{
			GameObject tool = Make(name, "Tool", scale);
			tool.AddComponent<BoxCollider>();
			tool.AddComponent<ToolComponent>().toolbarTexture = Art("Textures/Tools/" + name);
			tool.AddComponent<EntityComponent>();
			tool.AddComponent<OnDeathScript>();
			// The lists are the same in both modes; the drag gizmo is last, so a first grab drags
			// the tool.
			Gizmos(tool, new[] { RotateGizmo, DragGizmo }, new[] { RotateGizmo, DragGizmo });
			return tool;
		}

		GameObject Tool(string name, Vector3 scale)
		{
			return Prefab(ToolBase(name, scale));
		}

		// Deevah's tool ("a star accelerator"): a booster that throws the ball on along its up direction (a pair of AcceleratorEndScript).
		GameObject StarAccelerator()
		{
			GameObject tool = ToolBase("StarAccelerator", new Vector3(2f, 2f, 1f));
			// The tool's own collider is a trigger so the ball passes into it. Enter and Exit sit
			// 2 world units either side of it (±1 local times scale 2), and only Enter is marked
			// as the entry side.
			tool.GetComponent<Collider>().isTrigger = true;
			GameObject enter = Child(tool, "Enter", new Vector3(-1f, 0f, 0f), Vector3.one);
			GameObject exit = Child(tool, "Exit", new Vector3(1f, 0f, 0f), Vector3.one);
			AcceleratorEndScript a = enter.AddComponent<AcceleratorEndScript>();
			AcceleratorEndScript b = exit.AddComponent<AcceleratorEndScript>();
			enter.AddComponent<BoxCollider>().isTrigger = true;
			exit.AddComponent<BoxCollider>().isTrigger = true;
			a.OtherEnd = b;
			a.IsEnterSide = true;
			b.OtherEnd = a;
			return Prefab(tool);
		}

		// Djane's tool ("a giant record ... rendering all enemies in plain sight useless"), and Martia's: stuns the enemies
		// around it while the level runs (Stun, an AbilityTool; InitLevel enables it).
		GameObject PowerfulPrincipal()
		{
			GameObject tool = ToolBase("PowerfulPrincipal", new Vector3(2f, 3f, 1f));
			Stun stun = tool.AddComponent<Stun>();
			stun.visualEffect = StunEffect;
			stun.enabled = false;
			return Prefab(tool);
		}

		// Meana's tool: pulls the ball towards it (Magnet); a stun switches it off.
		GameObject EvilScienceTeacher()
		{
			GameObject tool = ToolBase("EvilScienceTeacher", new Vector3(2f, 3f, 1f));
			tool.AddComponent<Magnet>();
			tool.AddComponent<DeactivateGravity>();
			tool.AddComponent<StunEffect>().stunEffectPrefab = StunEffect;
			return Prefab(tool);
		}

		static GameObject PortalEnd(string name)
		{
			GameObject end = Make(name, "Untagged", new Vector3(2f, 2f, 1f));
			end.AddComponent<SphereCollider>().isTrigger = true;
			end.AddComponent<Rigidbody>().useGravity = false;
			end.AddComponent<Rotation>().speed = 5f;
			return Prefab(end);
		}

		static GameObject PathLine(string name)
		{
			GameObject line = Make(name, "Untagged", new Vector3(0.3f, 0.3f, 0.3f));
			return Prefab(line);
		}

		// ---- obstacles (editor palette; tag "Obstacle" or "Enemy") ----

		GameObject ObstacleBase(string name, string tag, Vector3 scale)
		{
			GameObject obstacle = Make(name, tag, scale);
			obstacle.AddComponent<BoxCollider>();
			obstacle.AddComponent<ObstacleComponent>();
			obstacle.AddComponent<OnDeathScript>();
			obstacle.AddComponent<TransformObjectState>();
			return obstacle;
		}

		// An enemy that stands: the ball dies on touching it (InitDeath); the destruct power hides it until the reset.
		GameObject Enemy(string name, AnimateEnemy.EnemyName enemy)
		{
			GameObject go = ObstacleBase(name, "Enemy", new Vector3(3f, 4f, 1f));
			go.AddComponent<AnimateEnemy>().enemyName = enemy;
			go.AddComponent<InitDeath>();
			DestructableObject destruct = go.AddComponent<DestructableObject>();
			destruct.deathEffectPrefab = Dust;
			destruct.soundClip = Sound("Sounds/destruct");
			go.AddComponent<DeactivateFiring>();
			go.AddComponent<StunEffect>().stunEffectPrefab = StunEffect;
			go.AddComponent<RenderPlatform>().platformPrefab = Platform;
			Gizmos(go, new GameObject[0], new[] { ObstacleGizmo, DragGizmo });
			return Prefab(go);
		}

		// An enemy walking a path (Pathing): the path object is edited, the walking block (its "block") kills
		// the ball, turns at the zone walls (FlipPathDirectionLink) and stops while stunned.
		GameObject MovingEnemy(string name, AnimateEnemy.EnemyName enemy)
		{
			// The walker is a prefab of its own, not a child of the path. It has no
			// ObstacleComponent, so only the path object is saved.
			GameObject walker = Make(name + "Block", "Enemy", new Vector3(3f, 4f, 1f));
			walker.AddComponent<BoxCollider>();
			Rigidbody body = walker.AddComponent<Rigidbody>();
			body.useGravity = false;
			walker.AddComponent<SimpleVelocityObjectState>();
			walker.AddComponent<PathingLinker>();
			walker.AddComponent<FlipPathDirectionLink>();
			walker.AddComponent<DeactivatePathingLink>();
			walker.AddComponent<StunEffect>().stunEffectPrefab = StunEffect;
			walker.AddComponent<AnimateEnemy>().enemyName = enemy;
			walker.AddComponent<InitDeath>();
			// The walker is made before the path because the path holds it in block.
			Prefab(walker);

			GameObject path = ObstacleBase(name, "Obstacle", new Vector3(2f, 2f, 1f));
			Pathing pathing = path.AddComponent<Pathing>();
			pathing.block = walker;
			pathing.line = PathLine(name + "Line");
			pathing.scaleFactor = 4f;
			pathing.minScaleMultiplier = 1f;
			pathing.maxScaleMultiplier = 3f;
			path.AddComponent<DeactivatePathing>();
			// When destructed, only the Pathing component is switched off.
			path.AddComponent<DeactivateOnDestruct>().deactivateScripts = new MonoBehaviour[] { pathing };
			Gizmos(path, new GameObject[0], new[] { ScaleGizmo, DragGizmo });
			return Prefab(path);
		}

		// An enemy thrown at the start of a run (InitialDirectionScript, set with its InitialRotateScaleGizmo).
		GameObject FlyingEnemy(string name, AnimateEnemy.EnemyName enemy)
		{
			GameObject go = ObstacleBase(name, "Enemy", new Vector3(3f, 3f, 1f));
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.useGravity = false;
			go.AddComponent<SimpleVelocityObjectState>();
			go.AddComponent<InitialDirectionScript>();
			go.AddComponent<PathingLinker>();
			go.AddComponent<FlipPathDirectionLink>();
			go.AddComponent<AnimateEnemy>().enemyName = enemy;
			go.AddComponent<InitDeath>();
			Gizmos(go, new GameObject[0], new[] { InitialGizmo, DragGizmo });
			return Prefab(go);
		}

		// A block the ball breaks (hidden, dust); back on replay.
		GameObject BreakBlock()
		{
			GameObject go = ObstacleBase("BreakBlock", "Obstacle", new Vector3(4f, 2f, 1f));
			go.AddComponent<BreakBlockScript>().dustPrefab = Dust;
			go.AddComponent<ObstacleSlam>().slamPrefab = Slam;
			Gizmos(go, new GameObject[0], new[] { HorizontalGizmo, DragGizmo });
			return Prefab(go);
		}

		// ---- allies ----

		// A pair of portal ends: the ball entering one goes on from the other (PortalEndScript).
		GameObject PortalPair()
		{
			GameObject go = Make("PortalPair", "Obstacle", new Vector3(2f, 2f, 1f));
			go.AddComponent<BoxCollider>().isTrigger = true;
			go.AddComponent<AllyComponent>();
			go.AddComponent<OnDeathScript>();
			go.AddComponent<TransformObjectState>();
			// The two ends sit 8 world units either side (±4 local times scale 2), and each points
			// at the other.
			GameObject a = Child(go, "PortalA", new Vector3(-4f, 0f, 0f), Vector3.one);
			GameObject b = Child(go, "PortalB", new Vector3(4f, 0f, 0f), Vector3.one);
			a.AddComponent<SphereCollider>().isTrigger = true;
			b.AddComponent<SphereCollider>().isTrigger = true;
			PortalEndScript endA = a.AddComponent<PortalEndScript>();
			PortalEndScript endB = b.AddComponent<PortalEndScript>();
			endA.OtherEnd = endB;
			endB.OtherEnd = endA;
			Gizmos(go, new GameObject[0], new[] { RotateGizmo, DragGizmo });
			return Prefab(go);
		}

		// An ally whose portal ends are made in Start and follow it while it is edited (Portals, NursePortals).
		GameObject AllyBase(string name)
		{
			GameObject go = Make(name, "Obstacle", new Vector3(2f, 2f, 1f));
			go.AddComponent<BoxCollider>().isTrigger = true;
			go.AddComponent<Rigidbody>().useGravity = false;
			go.AddComponent<AllyComponent>();
			go.AddComponent<OnDeathScript>();
			go.AddComponent<SoundFX>().soundFX = Sound("Sounds/portal");
			Gizmos(go, new GameObject[0], new[] { RotateGizmo, DragGizmo });
			return go;
		}

		// The cute crush: a pair of portal ends the ball jumps between (Portals).
		GameObject CrushAlly()
		{
			GameObject go = AllyBase("CrushAlly");
			Portals portals = go.AddComponent<Portals>();
			portals.go = PortalEnd("CrushEnd");
			portals.line = PathLine("CrushLine");
			return Prefab(go);
		}

		// The school nurse's two-way portal (NursePortals).
		GameObject NurseAlly()
		{
			GameObject go = AllyBase("NurseAlly");
			NursePortals portals = go.AddComponent<NursePortals>();
			portals.go1Prefab = PortalEnd("NurseEnd1");
			portals.go2Prefab = PortalEnd("NurseEnd2");
			portals.line = PathLine("NurseLine");
			// This must equal the ball's name, "DropBall" as MakeDropBall gives it.
			portals.PlayerName = "DropBall";
			portals.twoWayPortal = true;
			portals.radiusOfEffect = 2;
			return Prefab(go);
		}

		// ---- pens (meshes with colliders; tag "Obstacle" once built) ----

		GameObject PenBase(string name)
		{
			// Pens are not made through Make: they keep scale one, sit on layer 17 and need a
			// MeshFilter for the built mesh. The "Obstacle" tag puts them among OnClickScript's
			// deleteTags.
			GameObject pen = new GameObject(name);
			pen.tag = "Obstacle";
			pen.layer = 17;
			pen.AddComponent<MeshRenderer>();
			pen.AddComponent<MeshFilter>();
			pen.AddComponent<MeshCollider>();
			pen.AddComponent<PolyMeshScript>().extrude = true;
			pen.AddComponent<PenComponent>().toolbarTexture = Art("Textures/Pens/" + name);
			pen.AddComponent<OnDeathScript>();
			pen.AddComponent<TransformObjectState>();
			Gizmos(pen, new GameObject[0], new[] { DragGizmo });
			return pen;
		}

		// The freehand stroke PenTool draws.
		GameObject FreehandPen()
		{
			return Prefab(PenBase("FreehandPen"));
		}

		GameObject PolygonPen()
		{
			GameObject pen = PenBase("PolygonPen");
			pen.GetComponent<PolyMeshScript>().placeAtCenter = false;
			PolygonPenScript polygon = pen.AddComponent<PolygonPenScript>();
			polygon.radius = 3f;
			polygon.thickness = 0.5f;
			polygon.numberOfPoints = 5;
			return Prefab(pen);
		}

		// A half tube (CirclePenScript) with colliders at its open ends (UpdateTubeEnds).
		GameObject TubePen()
		{
			GameObject pen = PenBase("TubePen");
			pen.GetComponent<PolyMeshScript>().placeAtCenter = false;
			CirclePenScript circle = pen.AddComponent<CirclePenScript>();
			// 180° in 10° steps makes 18 steps around the half tube.
			circle.radius = 5f;
			circle.angleOfCircle = 180f;
			circle.rotation = 180f;
			circle.angleIterationDegrees = 10f;
			UpdateTubeEnds ends = pen.AddComponent<UpdateTubeEnds>();
			// Both ends start at the pen's own origin.
			ends.Top = Child(pen, "Top", Vector3.zero, Vector3.one);
			ends.Bottom = Child(pen, "Bottom", Vector3.zero, Vector3.one);
			ends.Top.AddComponent<SphereCollider>();
			ends.Bottom.AddComponent<SphereCollider>();
			return Prefab(pen);
		}

		// ---- the editor's backgrounds ----

		static GameObject Location(string location, string size, int layers)
		{
			// All three locations have the same name, so only their SelectLevelScene fields tell
			// them apart.
			GameObject go = new GameObject("SelectLevelScene");
			SelectLevelScene scene = go.AddComponent<SelectLevelScene>();
			scene.levelName = location;
			scene.size = size;
			scene.layers = layers;
			return Prefab(go);
		}
	}
}
