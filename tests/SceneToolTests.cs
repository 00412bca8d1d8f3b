/*
 * Builds small scenes in code to check the game's scene tools: block building, build preview,
 * mouse dragging, map layout, pooling, UI dragging, singletons, key tasks and the game book. Each
 * test sets fields on fresh components, steps the engine host with Frame or RunFrames so their
 * update loops run, then asserts on transforms, colours, activity flags or captured log lines.
 * Ground and LookingDown give the ray-based tests a floor and a straight-down camera, and
 * ScreenCentre marks where that camera's centre ray meets the floor. SceneTest supplies each test
 * with its own prefs folder, log capture and scene unload.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using IxvaVo;
using IxvaVo.GameContent;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    public class SceneToolTests : SceneTest
    {
        /// <summary>
        /// In pixels; for a camera turned by Euler(90, 0, 0), the ray through this point hits the
        /// floor directly below the camera.
        /// </summary>
        static Vector2 ScreenCentre => new Vector2(Screen.width / 2f, Screen.height / 2f);

        /// <summary>
        /// Ground whose top face is at y = 0.4.
        /// </summary>
        static GameObject Ground(int layer = 0)
        {
            GameObject ground = new GameObject("Ground") { layer = layer };
            ground.AddComponent<BoxCollider>();
            // A unit box scaled to 0.8 in y and centred at the origin spans y from -0.4 to 0.4,
            // which gives the documented top face; 100 by 100 keeps every test ray on the floor.
            ground.transform.localScale = new Vector3(100, 0.8f, 100);
            return ground;
        }

        static Camera LookingDown(Vector3 position)
        {
            Camera camera = new GameObject("Camera").AddComponent<Camera>();
            // Euler(90, 0, 0) turns forward (0, 0, 1) into (0, -1, 0), so the camera looks
            // straight down.
            camera.transform.SetPositionAndRotation(position, Quaternion.Euler(90, 0, 0));
            return camera;
        }

        /// <summary>
        /// The shooting ray from (2.6, 5, -1.5) points straight down and meets the floor at (2.6,
        /// 0.4, -1.5). The block is expected at (3, 0, -2): x and z move to whole units, and y is 0
        /// rather than the hit height.
        /// </summary>
        [Theory]
        [InlineData(2.6f, -1.5f, 3, -2)]
        public void A_left_click_builds_a_block_where_the_shooting_ray_hits_on_the_whole_unit_grid(float x, float z, float expectedX, float expectedZ)
        {
            Ground();
            BuildSystem builder = new GameObject("Builder").AddComponent<BuildSystem>();
            builder.shootingPoint = new GameObject("ShootingPoint").transform;
            builder.shootingPoint.SetPositionAndRotation(new Vector3(x, 5, z), Quaternion.Euler(90, 0, 0));
            builder.blockObject = EngineHost.NewPrefab("Block");
            // The floor has no renderer, so this gives the assertion a way to find the built
            // block.
            builder.blockObject.AddComponent<MeshRenderer>();
            EngineHost.Frame();

            // Tap holds Mouse0 for exactly one frame and then releases it.
            Tap(KeyCode.Mouse0);

            Assert.Equal(new Vector3(expectedX, 0, expectedZ), Object.FindObjectOfType<MeshRenderer>().transform.position);
        }

        /// <summary>
        /// The camera sits at (cameraX, 5, 2.2), so the centre ray hits the floor at (±1.3, 0.4,
        /// 2.2). With the grid on, the rows expect (1.5, 1.0, 2.0); with it off, the raw hit. In
        /// the last row the floor is on layer 3, outside mask 1, so nothing is hit and the preview
        /// stays at the origin.
        /// </summary>
        [Theory]
        [InlineData(1.3f, true, 0, 1.5f, 1.0f, 2.0f)]
        [InlineData(-1.3f, true, 0, -1.5f, 1.0f, 2.0f)]
        [InlineData(1.3f, false, 0, 1.3f, 0.4f, 2.2f)]
        [InlineData(1.3f, true, 3, 0, 0, 0)]
        public void The_build_preview_follows_the_cursor_hit_on_its_layers_snapped_when_the_grid_is_on(float cameraX, bool grid, int groundLayer, float x, float y, float z)
        {
            Ground(groundLayer);
            BuildSystemExample preview = new GameObject("Preview").AddComponent<BuildSystemExample>();
            preview.pendingObject = new GameObject("Pending");
            preview.cam = LookingDown(new Vector3(cameraX, 5, 2.2f));
            // LayerMask 1 selects layer 0 only, which is the default layer of Ground().
            GameScene.SetSerialized(preview, "layerMask", (LayerMask)1);
            GameScene.SetSerialized(preview, "isGridEnabled", grid);
            EngineHost.SetMousePosition(ScreenCentre);

            EngineHost.RunFrames(2);

            Vector3 position = preview.pendingObject.transform.position;
            Assert.Equal(x, position.x, 3);
            Assert.Equal(y, position.y, 3);
            Assert.Equal(z, position.z, 3);
        }

        [Fact]
        public void The_build_preview_ignores_hits_beyond_ten_units()
        {
            Ground();
            BuildSystemExample preview = new GameObject("Preview").AddComponent<BuildSystemExample>();
            preview.pendingObject = new GameObject("Pending");
            // From height 11 the floor's top face is 10.6 units away, which is past the ten-unit
            // limit, so the preview must not move from the origin.
            preview.cam = LookingDown(new Vector3(1, 11, 1));
            GameScene.SetSerialized(preview, "layerMask", (LayerMask)1);
            EngineHost.SetMousePosition(ScreenCentre);

            EngineHost.RunFrames(2);

            Assert.Equal(Vector3.zero, preview.pendingObject.transform.position);
        }

        /// <summary>
        /// The default camera sits at the origin looking along +z, and the crate is 10 units in
        /// front of it. The grab point is 20 pixels right of centre, so the crate must keep that
        /// offset from the cursor rather than jump to it.
        /// </summary>
        [Fact]
        public void Mouse_down_and_drag_move_the_object_keeping_the_grab_offset_and_scroll_turns_it()
        {
            Camera camera = new GameObject("Camera").AddComponent<Camera>();
            GameObject crate = new GameObject("Crate");
            crate.AddComponent<BoxCollider>();
            crate.AddComponent<Drag_Object_With_Mouse>();
            crate.transform.position = new Vector3(0, 0, 10);
            Vector2 grab = ScreenCentre + new Vector2(20, 0);
            EngineHost.SetMousePosition(grab);
            EngineHost.Frame();

            EngineHost.PressMouseButton(0);
            EngineHost.Frame();
            EngineHost.SetMousePosition(grab + new Vector2(100, 50));
            EngineHost.Frame();
            EngineHost.ReleaseMouseButton(0);

            // Both points are taken at depth 10, the crate's distance from the camera, so their
            // difference is the world move that a 100 by 50 pixel drag should add.
            Vector3 moved = camera.ScreenToWorldPoint(new Vector3(grab.x + 100, grab.y + 50, 10)) - camera.ScreenToWorldPoint(new Vector3(grab.x, grab.y, 10));
            Assert.Equal(0, Vector3.Distance(new Vector3(0, 0, 10) + moved, crate.transform.position), 3);

            // A vertical scroll of 30 is expected to turn the crate by 30 degrees about y.
            EngineHost.Scroll(new Vector2(0, 30));
            EngineHost.Frame();
            Assert.Equal(30, crate.transform.eulerAngles.y, 3);
        }

        [Fact]
        public void FollowMouse_sits_at_the_mouse_position()
        {
            FollowMouse follower = new GameObject("Follower").AddComponent<FollowMouse>();
            EngineHost.SetMousePosition(new Vector3(100, 200, 0));

            EngineHost.Frame();

            // The position equals the raw screen coordinates, with no conversion to world space.
            Assert.Equal(new Vector3(100, 200, 0), follower.transform.position);
        }

        [Fact]
        public void A_grid_node_takes_its_hover_colour_under_the_mouse_and_its_own_colour_after()
        {
            Color blue = new Color(0, 0, 1), green = new Color(0, 1, 0);
            // The camera is 5 units above the unit-cube node at the origin, so the centre ray hits
            // the node and the screen corner (0, 0) misses it.
            LookingDown(new Vector3(0, 5, 0));
            GameObject node = new GameObject("Node");
            node.AddComponent<BoxCollider>();
            node.AddComponent<MeshRenderer>().material.color = blue;
            node.AddComponent<GridNode>().onHover_Color = green;
            EngineHost.SetMousePosition(new Vector2(0, 0));
            // A first frame with the cursor off the node, so the hover that follows is a change
            // from the not-hovered state.
            EngineHost.Frame();

            EngineHost.SetMousePosition(ScreenCentre);
            EngineHost.Frame();
            Assert.Equal(green, node.GetComponent<MeshRenderer>().material.color);

            EngineHost.SetMousePosition(new Vector2(0, 0));
            EngineHost.Frame();
            Assert.Equal(blue, node.GetComponent<MeshRenderer>().material.color);
        }

        /// <summary>
        /// With mapSize (4, 2) around (10, 0, 20), the x offsets -1.5, -0.5, 0.5 and 1.5 give 8.5
        /// to 11.5, and the z offsets ±0.5 give 19.5 and 20.5. These are world positions, not
        /// multiplied by the parent scale of 2. The x values come in pairs, so each x holds both z
        /// rows.
        /// </summary>
        [Fact]
        public void The_map_generator_lays_its_tiles_centred_on_itself_once()
        {
            MapGenerator generator = new GameObject("Map").AddComponent<MapGenerator>();
            generator.transform.position = new Vector3(10, 0, 20);
            generator.transform.localScale = new Vector3(2, 2, 2);
            generator.mapSize = new Vector2(4, 2);
            generator.tilePrefab = EngineHost.NewPrefab("Tile").transform;

            // Three frames run, yet only 8 tiles exist, which shows the map is laid out once
            // rather than on every frame.
            EngineHost.RunFrames(3);

            Transform[] tiles = Enumerable.Range(0, generator.transform.childCount).Select(generator.transform.GetChild).ToArray();
            Assert.Equal(8, tiles.Length);
            Assert.Equal(new[] { 8.5f, 8.5f, 9.5f, 9.5f, 10.5f, 10.5f, 11.5f, 11.5f }, tiles.Select(t => t.position.x));
            Assert.Equal(new[] { 19.5f, 20.5f }, tiles.Select(t => t.position.z).Distinct().OrderBy(v => v));
            // The lossy scale is 0.9 even though the parent scale is 2, and the tiles' forward
            // points down (0, -1, 0).
            Assert.All(tiles, t => Assert.Equal(new Vector3(0.9f, 0.9f, 0.9f), t.lossyScale));
            Assert.All(tiles, t => Assert.Equal(0, Vector3.Distance(new Vector3(0, -1, 0), t.forward), 4));
        }

        [Fact]
        public void The_mini_health_canvas_faces_along_the_main_camera_and_keeps_its_entity()
        {
            Camera camera = new GameObject("Camera").AddComponent<Camera>();
            camera.transform.rotation = Quaternion.Euler(20, 45, 0);
            MiniHealthCanvas canvas = new GameObject("MiniHealth").AddComponent<MiniHealthCanvas>();
            canvas.transform.position = new Vector3(3, 1, 8);
            Entity entity = new GameObject("Npc").AddComponent<Entity>();

            canvas.ReceiveDataFor(entity);
            EngineHost.Frame();

            Assert.Same(entity, canvas.thisEntity);
            // The canvas forward must equal the camera's back vector and its up must equal the
            // camera's up, so it stays parallel to the view plane.
            Assert.Equal(0, Vector3.Distance(camera.transform.rotation * Vector3.back, canvas.transform.forward), 4);
            Assert.Equal(0, Vector3.Distance(camera.transform.rotation * Vector3.up, canvas.transform.up), 4);
        }

        [Fact]
        public void The_pool_makes_its_copies_once_and_reuses_the_oldest_in_turn()
        {
            new GameObject("Pool").AddComponent<SpawnPoolManager>();
            GameObject prefab = EngineHost.NewPrefab("Bullet");
            // The caller owns the pool dictionary, which is keyed by the prefab's instance ID.
            Dictionary<int, Queue<GameObject>> pools = new Dictionary<int, Queue<GameObject>>();

            SpawnPoolManager.instance.CreatePool(prefab, 3, pools);
            // The second call with the same prefab adds nothing, so the queue keeps the 3 copies
            // from the first call.
            SpawnPoolManager.instance.CreatePool(prefab, 5, pools);
            GameObject[] copies = pools[prefab.GetInstanceID()].ToArray();
            Assert.Equal(3, copies.Length);
            Assert.All(copies, c => Assert.False(c.activeSelf));
            Assert.Equal(3, SpawnPoolManager.instance.transform.childCount);

            // Four reuses over three copies place them at x = 1, 2 and 3, and then the oldest
            // again at 4, which gives [4, 2, 3].
            for (int i = 1; i <= 4; i++)
            {
                SpawnPoolManager.instance.ReuseObject(prefab, new Vector3(i, 0, 0), Quaternion.identity, pools);
            }

            Assert.Equal(new[] { 4f, 2f, 3f }, copies.Select(c => c.transform.position.x));
            Assert.All(copies, c => Assert.True(c.activeSelf));
            // The reused copy goes back to the tail, so after the fourth reuse copies[0] is last
            // in line again.
            Assert.Same(copies[0], pools[prefab.GetInstanceID()].Last());
        }

        [Fact]
        public void A_zone_announcement_reaches_subscribers_only_once_a_game_world_is_referenced()
        {
            GameWorldEventSystem events = new GameWorldEventSystem();
            List<ZoneSectionTriggerEvent> heard = new List<ZoneSectionTriggerEvent>();
            events.ZonesEventAnnouncements += heard.Add;
            ZoneSectionTriggerEvent announcement = new ZoneSectionTriggerEvent { event_name = "entered", sectionNumber = 2 };

            // Before a game world is referenced, the announcement is dropped rather than held. The
            // later assertion shows exactly one delivery, not two.
            events.Announce_Local_GameWorld_ZonesEvent(announcement);
            Assert.Empty(heard);

            events.Ref_GameWorld(new GameObject("GameWorld").AddComponent<GameWorld>());
            events.Announce_Local_GameWorld_ZonesEvent(announcement);
            Assert.Equal(new[] { announcement }, heard);
        }

        [Fact]
        public void A_dragged_ui_element_fades_moves_by_the_scaled_delta_restores_and_snaps_to_its_drop_target()
        {
            Canvas canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
            // A scale factor of 2 halves each drag delta: (10, 4) becomes a move of (5, 2) in
            // anchored position.
            canvas.scaleFactor = 2;
            GameObject item = new GameObject("Item", typeof(RectTransform), typeof(CanvasGroup));
            ExampleEventSystem dragged = item.AddComponent<ExampleEventSystem>();
            GameScene.SetSerialized(dragged, "canvas", canvas);
            OnDropHandler slot = new GameObject("Slot", typeof(RectTransform)).AddComponent<OnDropHandler>();
            ((RectTransform)slot.transform).anchoredPosition = new Vector2(50, 60);
            CanvasGroup group = item.GetComponent<CanvasGroup>();
            // The slot finds the dropped item through pointerDrag, so the same event data serves
            // both the drag handlers and OnDrop.
            PointerEventData pointer = new PointerEventData(null) { delta = new Vector2(10, 4), pointerDrag = item };

            dragged.OnBeginDrag(pointer);
            Assert.Equal(0.8f, group.alpha);
            Assert.False(group.blocksRaycasts);
            dragged.OnDrag(pointer);
            Assert.Equal(new Vector2(5, 2), ((RectTransform)item.transform).anchoredPosition);
            dragged.OnEndDrag(pointer);
            Assert.Equal(1f, group.alpha);
            Assert.True(group.blocksRaycasts);

            slot.OnDrop(pointer);
            // On drop, the item takes the slot's anchored position of (50, 60), replacing the (5,
            // 2) it was dragged to.
            Assert.Equal(new Vector2(50, 60), ((RectTransform)item.transform).anchoredPosition);
        }

        [Fact]
        public void Scene_helpers_build_their_containers_show_their_panel_hide_their_props_and_set_their_lines()
        {
            Network_Container_Spawner spawner = new GameObject("Network").AddComponent<Network_Container_Spawner>();
            Assert.Same(spawner, Network_Container_Spawner._Script);
            // The spawner registers itself in the static _Script on creation and makes a
            // NetworkContainers child. Only the two containers that are parented under it are
            // named in the check.
            Assert.Same(spawner.transform, spawner.NetworkContainers.transform.parent);
            Assert.Equal(new[] { "Network_Global_Users_Container", "DeviceUserContainer" },
                new[] { spawner.GlobalUserContainer, spawner.DeviceUserContainer }.Where(c => c.transform.parent == spawner.NetworkContainers.transform).Select(c => c.name));

            DialoguePanel_GameObjectContainer dialogue = new GameObject("Dialogue").AddComponent<DialoguePanel_GameObjectContainer>();
            dialogue.DialoguePanel_1 = new GameObject("Panel");
            dialogue.Disable_DialoguePanel_1();
            Assert.False(dialogue.DialoguePanel_1.activeSelf);
            dialogue.Enable_DialoguePanel_1();
            Assert.True(dialogue.DialoguePanel_1.activeSelf);

            PreviewArea preview = new GameObject("Preview").AddComponent<PreviewArea>();
            preview.previewObject = new[] { new GameObject("Prop") };
            preview.DefaultCamera = new GameObject("Camera").AddComponent<Camera>();
            // With DisableSelf left false, _DisableProps leaves the props active; only after it is
            // set do the props and, through DisableCamera, the camera go inactive.
            preview._DisableProps();
            Assert.True(preview.previewObject[0].activeSelf);
            preview.DisableSelf = true;
            preview._DisableProps();
            preview.DisableCamera();
            Assert.False(preview.previewObject[0].activeSelf);
            Assert.False(preview.DefaultCamera.gameObject.activeSelf);

            Zone1_Intro_DialogueTemplate intro = new GameObject("Intro").AddComponent<Zone1_Intro_DialogueTemplate>();
            Assert.Equal("Use WASD to move and your Mouse to Look around.", intro.MovementInstruction1);
            Assert.Equal("I am Garyx, The Guardian Angel of Flames", intro.GuardianEmber_TutorialText2);
            // The intro template starts with its texts filled in, except TutorialText8, which has
            // no default.
            Assert.Null(intro.GuardianEmber_TutorialText8);
        }

        [Fact]
        public void Singletons_keep_their_first_instance_when_re_enabled_or_joined_by_a_second()
        {
            GameScene scene = GameScene.Build();
            DialoguePanel_GameObjectContainer dialogue = new GameObject("Dialogue").AddComponent<DialoguePanel_GameObjectContainer>();
            Zone1_Intro_DialogueTemplate intro = new GameObject("Intro").AddComponent<Zone1_Intro_DialogueTemplate>();
            // Switching each holder off and on runs its enable path again, and the second
            // instances below try to claim the same singleton slots.
            foreach (GameObject holder in new[] { scene.Ui.gameObject, dialogue.gameObject, intro.gameObject })
            {
                holder.SetActive(false);
                holder.SetActive(true);
            }
            new GameObject("Dialogue 2").AddComponent<DialoguePanel_GameObjectContainer>();
            new GameObject("Intro 2").AddComponent<Zone1_Intro_DialogueTemplate>();
            EngineHost.Frame();

            Kept(scene.Ui, UiManager._Script);
            Kept(scene.Ui.GetComponent<Text_AutoTyper>(), Text_AutoTyper._Script);
            Kept(dialogue, DialoguePanel_GameObjectContainer._Script);
            Kept(intro, Zone1_Intro_DialogueTemplate._Script);
        }

        /// <summary>
        /// The Object constraint makes == Unity's overloaded check, which treats a destroyed object
        /// as null, so the second assert shows the first instance was not destroyed.
        /// </summary>
        static void Kept<T>(T first, T current) where T : Object
        {
            Assert.Same(first, current);
            Assert.False(current == null);
        }

        static Task_KeyCode_Listener_Type_Action KeyTask(int isPasscodeArray, params string[] keys) => new Task_KeyCode_Listener_Type_Action
        {
            isPasscodeArray = isPasscodeArray,
            taskActionKeys = keys.Select(k => new TaskActionKey { keyToBePressed = k }).ToArray(),
        };

        [Fact]
        public void A_key_task_completes_when_every_key_is_pressed_in_order_and_a_reset_clears_them()
        {
            // With flag 0, a "b" before "a" does not count. After that, a, b, b completes on the
            // last "b", and the duplicate key must be pressed twice.
            Task_KeyCode_Listener_Type_Action task = KeyTask(0, "a", "b", "b");
            Assert.Equal("task_incomplete", task.KeyCheck("b"));
            Assert.Equal("task_incomplete", task.KeyCheck("a"));
            Assert.Equal("task_incomplete", task.KeyCheck("b"));
            Assert.Equal("task_completed", task.KeyCheck("b"));

            // The reset clears every key's progress, so "a" alone leaves the task incomplete
            // again.
            task.Reset_Keys_Completion_Status_InArray();
            Assert.Equal("task_incomplete", task.KeyCheck("a"));
        }

        [Fact]
        public void A_non_passcode_key_task_never_completes()
        {
            // With flag 1, no key press is ever recorded, so each isDone stays 0.
            Task_KeyCode_Listener_Type_Action task = KeyTask(1, "a", "b");

            Assert.Equal("task_incomplete", task.KeyCheck("a"));
            Assert.Equal("task_incomplete", task.KeyCheck("b"));
            Assert.All(task.taskActionKeys, k => Assert.Equal(0, k.isDone));
        }

        [Fact]
        public void The_game_book_names_the_quest_giver_once_the_world_exists()
        {
            GameBook book = new GameBook();
            book.Get_Chapter_NPC_Name_ID("1.1");
            book.Update();
            // Log collects every message raised through Application.logMessageReceived during the
            // test. Before GameScene.Build no world exists, so the quest-giver line is absent.
            Assert.DoesNotContain("DevaReady to give quest", Log);

            GameScene.Build();
            book.Update();
            Assert.Contains("DevaReady to give quest", Log);
        }

        /// <summary>
        /// 150 falls in zone one, section one, while 100 is logged as far, so the lower bound is
        /// excluded. Each call logs exactly one line.
        /// </summary>
        [Theory]
        [InlineData(150, "ZoneOne_SectionOne150")]
        [InlineData(100, "far100")]
        public void The_game_book_places_distances_strictly_between_100_and_200_in_zone_one(float distance, string logged)
        {
            new GameBook().Get_Entity_Zone_And_Section_Number(distance);

            Assert.Equal(new[] { logged }, Log);
        }

        [Fact]
        public void An_ability_slot_click_returns_its_key_for_its_own_name_only()
        {
            // Click returns the activation key only when the given name matches the slot's own
            // name, and KeyCode.None otherwise.
            Ability_Slot slot = new Ability_Slot { name = "Dash", Activation_KeyCode = KeyCode.Q };

            Assert.Equal(KeyCode.Q, slot.Click("Dash"));
            Assert.Equal(KeyCode.None, slot.Click("Jump"));
        }
    }
}
