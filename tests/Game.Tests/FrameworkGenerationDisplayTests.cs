// Generation, recording and persistence, LOD, particles and rendering, scores
// and displays, networked input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zenrovan;
using Zenrovan.Audio;
using Zenrovan.Generation;
using Zenrovan.Generation.Building;
using Zenrovan.Generation.Demolition;
using Zenrovan.Generation.MapBuilding;
using Zenrovan.Generation.Properties;
using Zenrovan.LOD;
using Zenrovan.Networking;
using Zenrovan.Particles;
using Zenrovan.ProceduralGeneration.ObjectBuilding;
using Zenrovan.Recording;
using Zenrovan.Rendering;
using Zenrovan.Scoring;
using Zenrovan.Serialization;
using Zenrovan.Timing;
using Zenrovan.UI;
using Zenrovan.UserInput;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class FrameworkGenerationDisplayTests : EngineTest
    {
        private static ParticleSystem GlobalSystem(Key key)
        {
            return Spawn<GlobalParticleSystem>(g =>
            {
                Set(g, "key", key);
                var main = g.GetComponent<ParticleSystem>().main;
                main.playOnAwake = false;
            }).GetComponent<ParticleSystem>();
        }

        private static Node NodeOn(Transform parent, NodeData data, Vector3 position)
        {
            GameObject go = new GameObject("Node");
            go.transform.SetParent(parent);
            go.transform.position = position;
            go.AddComponent<BoxCollider>();
            Node node = go.AddComponent<Node>();
            node.data = data;
            return node;
        }

        private static string Shown(Component display)
        {
            return display.GetComponent<Text>().text.TrimEnd('\0');
        }

        [Fact]
        public void H11_PropertiesPortalsAndNodes()
        {
            Object[] setters = { Asset<RotationSetter>(("axis", new AxisToggle { y = true })), Asset<ScaleSetter>(("minScale", 0.5f), ("maxScale", 2f)) };
            Transform Place(float x, float z, float y = 0) => Spawn<PropertyController>(p => { p.transform.position = new Vector3(x, y, z); Set(p, "propertyObjects", setters); }).transform;
            Transform a = Place(1.5f, -2), b = Place(1.5f, -2), c = Place(7, 3);
            Assert.Equal((a.rotation, a.localScale), (b.rotation, b.localScale));
            Assert.NotEqual((a.rotation, a.localScale), (c.rotation, c.localScale));
            Assert.InRange(a.localScale.x, 0.5f, 2f);
            // Far positions give ids past the long range; an id set before Start applies at once
            Transform far = Place(40000, 30000, 20000), farther = Place(40000.5f, 30000, 20000);
            Assert.NotEqual((far.rotation, far.localScale), (farther.rotation, farther.localScale));
            PropertyController late = Spawn<PropertyController>(p => { Set(p, "initializeMethod", InitializeMethod.START); Set(p, "propertyObjects", setters); });
            late.SetID(5);
            a.GetComponent<PropertyController>().SetID(5);
            Assert.Equal((a.rotation, a.localScale), (late.transform.rotation, late.transform.localScale));

            GameObject player = new GameObject("Player");
            player.transform.position = new Vector3(10, 0, 5);
            Transform exit = new GameObject("Exit").transform;
            exit.position = new Vector3(100, 0, 0);
            WorldPortal portal = Spawn<WorldPortal>(p => { p.transform.position = new Vector3(10, 0, 5); p.GetComponent<Collider>().isTrigger = true; Set(p, "portalTeleportPoint", exit); Set(p, "triggerObject", player); });
            WorldPortalObject rider = Spawn<WorldPortalObject>(o => o.transform.position = new Vector3(12, 0, 5));
            WorldPortalObject parked = Spawn<WorldPortalObject>(o => o.transform.position = new Vector3(13, 0, 5));
            parked.gameObject.SetActive(false);
            WorldPortalObject gone = Spawn<WorldPortalObject>(o => o.transform.position = new Vector3(14, 0, 5));
            Object.DestroyImmediate(gone.gameObject);
            player.AddComponent<Rigidbody>();
            player.AddComponent<BoxCollider>();
            StandIn.Run(0.05f);
            Assert.Equal(new Vector3(102, 0, 0), rider.transform.position);
            Assert.Equal(new Vector3(13, 0, 5), parked.transform.position);
            Assert.Equal(new Vector3(14, 0, 5), gone.transform.position);
            // A companion entering the linked portal ahead of the player leaves it off for the player
            Spawn<WorldPortal>(p => { p.transform.position = new Vector3(200, 0, 0); p.GetComponent<Collider>().isTrigger = true; Set(p, "portalTeleportPoint", exit); Set(p, "triggerObject", player); Set(p, "linkedPortal", true); });
            GameObject companion = new GameObject("Companion");
            companion.transform.position = new Vector3(200, 0, 0);
            companion.AddComponent<Rigidbody>();
            companion.AddComponent<BoxCollider>();
            StandIn.Run(0.05f);
            player.transform.position = new Vector3(200, 0, 0);
            StandIn.Run(0.05f);
            Assert.Equal(new Vector3(102, 0, 0), rider.transform.position);

            NodeData socket = Asset<NodeData>(), plug = Asset<NodeData>();
            socket.favouredConnections = new[] { plug };
            Node target = NodeOn(new GameObject("Wall").transform, socket, new Vector3(5, 0, 0));
            target.transform.rotation = Quaternion.Euler(0, 90, 0);
            target.gameObject.layer = 8;
            NodeTraveller piece = Spawn<NodeDragable>(d =>
            {
                NodeOn(d.transform, plug, new Vector3(1, 0, 0));
                Set(d, "inputObject", ScriptableObject.CreateInstance<CrossPlatformUserInput>());
                Set(d, "nodeLayerMask", (LayerMask)(1 << 8));
            }).GetComponent<NodeTraveller>();
            NodeTraveller other = Spawn<NodeTraveller>(t => NodeOn(t.transform, plug, Vector3.zero));
            Camera camera = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            camera.orthographic = true;
            camera.transform.position = new Vector3(0, 0, -10);
            StandIn.SetMousePosition(camera.WorldToScreenPoint(new Vector3(5, 0, 0)));
            StandIn.SetButton("Fire1", true);
            piece.GetComponent<NodeDragable>().ForceSelect();
            StandIn.Frame();
            other.TryAttach(target);
            Assert.Same(target, piece.ConnectedNode);
            Assert.Null(other.ConnectedNode);
            Assert.Same(target.transform, piece.transform.parent);
            Assert.True(piece.Nodes[0].transform.position == target.transform.position && piece.transform.rotation == target.transform.rotation);
            piece.TryDetach();
            other.TryAttach(target);
            Assert.True(piece.transform.parent == null && other.ConnectedNode == target);
            Assert.Throws<Exception>(() => plug.Align(other, target));
        }

        [Fact]
        public void H11_FractureStartsChunksAndCollapseEffects()
        {
            Key dustKey = Asset<Key>();
            ParticleSystem dust = GlobalSystem(dustKey);
            AudioCollection crash = Asset<AudioCollection>(("setting", Asset<AudioSetting>()), ("audios", new[] { AudioClip.Create("Crash", 44100, 1, 44100, false) }));
            FractureMesh building = Spawn<FractureMesh>(f =>
            {
                foreach (float x in new[] { 0f, 1f, 5f })
                {
                    GameObject chunk = new GameObject("Chunk");
                    chunk.SetActive(false);
                    chunk.transform.SetParent(f.transform);
                    chunk.transform.position = new Vector3(x, 0, 0);
                    chunk.AddComponent<ChunkInitializer>();
                }
            });
            Spawn<CollapseEffects>(c =>
            {
                Set(c, "fractureMesh", building);
                Set(c, "collapseEffect", c.gameObject.AddComponent<GlobalParticleWorker>());
                Set(c.GetComponent<GlobalParticleWorker>(), "key", dustKey);
                Set(c, "collapseSounds", crash);
                Set(c, "minChunkRemoval", 2);
            });
            StandIn.Frame();

            int removed = 0;
            building.onFracture += count => removed = count;
            building.Fracture(new Vector3(0.5f, 0, 0), 1f);
            GameObject[] chunks = building.GetComponentsInChildren<ChunkInitializer>(true).Select(c => c.gameObject).ToArray();
            Assert.Equal(new[] { true, true, false }, chunks.Select(c => c.activeSelf));
            Assert.Equal(2, removed);
            Assert.InRange(dust.particleCount, 5, 9);
            Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name == "Crash");

            int particles = dust.particleCount;
            building.Fracture(new Vector3(5, 0, 0), 1f);
            Assert.Equal((1, particles), (removed, dust.particleCount));
            StandIn.Run(10.1f, 0.1f);
            Assert.All(chunks, c => Assert.True(c == null));
        }

        [Fact]
        public void H11_TileMapBuildsTheMeshAroundTheTarget()
        {
            TileStyle[] styles = { new TileStyle { smooth = 0, minRegionSize = 1 }, new TileStyle { smooth = 0, minRegionSize = 1 } };
            Texture2D heights = new Texture2D(10, 10);
            heights.SetPixels(Enumerable.Repeat(new Color(0.5f, 0.5f, 0.5f), 100).ToArray());
            TileMap asset = Asset<TileMap>(("size", new Int2(10, 10)), ("maxHeight", 10f), ("tileStyles", styles), ("heightMap", heights));
            TileMap Map(string seed)
            {
                Set(asset, "seed", seed);
                TileMap map = Object.Instantiate(asset);
                Set(map, "heightMapObject", map);
                map.Build();
                return map;
            }
            // A seed draws the same map in every run
            TileMap tiles = Map("7"), other = Map("8");
            Assert.Equal("0000000000011110000001111100000100010000011101000001100011100001100000010000010000101010000000000000", string.Concat(tiles.Map.Select(m => m.id)));
            Assert.NotEqual(tiles.Map.Select(m => m.id), other.Map.Select(m => m.id));
            Assert.True(tiles.Map.All(m => m.notEmpty && m.id < 2) && tiles.Map[0].id == 0);

            Transform target = new GameObject("Target").transform;
            target.position = new Vector3(2.5f, 0, 1.5f);
            GridMapGenerator generator = Spawn<GridMapGenerator>(g => { Set(g, "map", tiles); Set(g, "target", target); Set(g, "generationSize", new Int2(2, 2)); });
            Mesh Built(Func<Mesh, bool> ready)
            {
                for (int i = 0; i < 400; i++, Thread.Sleep(5))
                {
                    StandIn.Frame();
                    Mesh mesh = generator.GetComponent<MeshFilter>().sharedMesh;
                    if (mesh != null && ready(mesh)) return mesh;
                }
                throw new TimeoutException();
            }
            Mesh shown = Built(m => m.vertexCount > 0 && generator.GetComponent<MeshCollider>().sharedMesh != null);
            Assert.Equal((36, 54), (shown.vertexCount, shown.triangles.Length));
            Assert.Equal(16, generator.GetComponent<MeshCollider>().sharedMesh.vertexCount);
            Assert.Equal((1f, 0f, 4f, 3f), (shown.bounds.min.x, shown.bounds.min.z, shown.bounds.max.x, shown.bounds.max.z));
            Assert.Equal(5.02f, shown.bounds.size.y + shown.bounds.min.y, 2);
            Assert.All(shown.normals, n => Assert.True(n == Vector3.up));

            target.position = new Vector3(-2.5f, 0, -2.5f);
            Bounds moved = Built(m => m.bounds.min.x < 0 && generator.GetComponent<MeshCollider>().sharedMesh.bounds.min.x < 0).bounds;
            Assert.Equal((-3f, -3f), (moved.min.x, moved.min.z));

            // Two moves before a frame: both updates run in one frame, and the second keeps the mesh
            var queued = (Queue<Action>)Get(Dispatcher.Instance, "actions");
            target.position = new Vector3(2.5f, 0, 1.5f);
            generator.UpdateMap();
            target.position = new Vector3(-2.5f, 0, -2.5f);
            generator.UpdateMap();
            for (int i = 0; i < 400 && queued.Count < 4; i++) Thread.Sleep(5);
            StandIn.Frame();
            Assert.Equal((true, -3f), (shown.vertexCount > 0, shown.bounds.min.x));

            // Moves faster than the meshes build: each shown mesh is whole, and the last one is right
            Set(generator, "generationSize", new Int2(10, 10));
            generator.Refresh();
            Mesh whole = Built(m => m.vertexCount > 36);
            for (int i = 0; i < 2000; i++)
            {
                target.position = new Vector3(i % 2 * 5 - 2.5f, 0, i % 2 * 4 - 2.5f);
                generator.UpdateMap();
                if (i % 5 > 0) continue;
                StandIn.Frame();
                Assert.Contains((whole.vertexCount, whole.triangles.Length), new[] { (288, 432), (324, 486) });
            }
            Built(m => m.vertexCount == 288);
            // No generation may outlive the test: wait until the queued ones have all run
            MapMesh[] meshes = new[] { "mapMesh", "mapCollider" }.Select(f => (MapMesh)Get(generator, f)).ToArray();
            int Versions() => meshes.Sum(m => { lock (Get(m, "threadLock")) return m.Version; });
            for (int last = -1; last != Versions() || ThreadPool.PendingWorkItemCount > 0; Thread.Sleep(20)) last = Versions();
            Assert.DoesNotContain(StandIn.Log, l => l.Contains("Exception"));
        }

        [Fact]
        public void H13_LODLevelsByDistance()
        {
            List<string> log = new List<string>();
            LODLevel near = new LODLevel { key = "near", maxDistance = 10, onLevelEnter = Event(() => log.Add("near+")), onLevelExit = Event(() => log.Add("near-")) };
            LODKeyLevel far = new LODKeyLevel { key = "H13", minDistance = 10, onLevelEnter = Event(() => { }), onLevelExit = Event(() => { }) };
            LODKeyLevelListener listener = Spawn<LODKeyLevelListener>(l => l.key = "H13");
            listener.onLevelEnter.AddListener(() => log.Add("far+"));
            listener.onLevelExit.AddListener(() => log.Add("far-"));
            near.OnExit += () => log.Add("exit");
            Transform target = new GameObject("Camera").transform;
            target.position = new Vector3(5, 0, 0);
            LODController lod = Spawn<LODController>(c => { Set(c, "target", target); Set(c, "detailLevels", new[] { near, far }); });

            StandIn.Frame();
            target.position = new Vector3(50, 0, 0);
            StandIn.Run(0.3f);
            Assert.Equal(new[] { "near+", "far-", "near-", "exit", "far+" }, log);
            Assert.Same(far, lod.GetLOD("H13"));
            Assert.Throws<KeyNotFoundException>(() => lod.GetLOD("none"));

            log.Clear();
            lod.enabled = false;
            lod.enabled = true;
            StandIn.Run(0.3f);
            Assert.Equal(new[] { "near-", "exit", "far+" }, log);

            // A destroyed listener hears no more
            Object.Destroy(listener.gameObject);
            StandIn.Frame();
            log.Clear();
            lod.enabled = false;
            lod.enabled = true;
            StandIn.Run(0.3f);
            Assert.Equal(new[] { "near-", "exit" }, log);
        }

        [Fact]
        public void H14_ParticlesAndRendering()
        {
            Key sparks = Asset<Key>();
            ParticleSystem system = GlobalSystem(sparks);
            var shape = system.shape;
            shape.shapeType = ParticleSystemShapeType.Sphere;
            GlobalParticleWorker worker = Spawn<GlobalParticleWorker>(w => { Set(w, "key", sparks); Set(w, "applyScale", true); w.transform.localScale = new Vector3(2, 0, 0); });
            StandIn.Frame();
            worker.Emit(new Vector3(3, 0, 0));
            ParticleSystem.Particle[] emitted = new ParticleSystem.Particle[20];
            Assert.InRange(system.GetParticles(emitted), 5, 9);
            Assert.Equal((new Vector3(3, 0, 0), 2f), (emitted[0].position, system.shape.radius));

            ParticleSystemExtension extension = system.gameObject.AddComponent<ParticleSystemExtension>();
            extension.LerpEmissionRate(70);
            Assert.Equal(11f, system.emission.rateOverTime.constant, 3);
            StandIn.Run(0.2f);
            Assert.True(extension != null);
            system.Clear();
            StandIn.Run(2.2f);
            Assert.True(system == null);

            Material glass = new Material(Shader.Find("Standard"));
            ParticlesMeshRenderer shards = Spawn<ParticlesMeshRenderer>(r =>
            {
                var main = r.GetComponent<ParticleSystem>().main;
                main.playOnAwake = false;
                main.startLifetime = 0.5f;
                r.gameObject.AddComponent<ParticleSystemRenderer>().material = glass;
            });
            Mesh shard = new Mesh();
            shards.Emit(new[] { new Vector3(1, 0, 0), new Vector3(2, 0, 0) }, new[] { Quaternion.identity, Quaternion.identity }, new[] { shard, shard });
            StandIn.Frame();
            var draws = StandIn.MeshDraws();
            Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(2, 0, 0) }, draws.Select(d => d.matrix.MultiplyPoint(Vector3.zero)));
            Assert.True(draws.All(d => d.mesh == shard) && !shards.GetComponent<ParticleSystemRenderer>().enabled);
            StandIn.Run(0.6f);
            Assert.Equal(0, shards.GetComponent<ParticleSystem>().particleCount);

            RigidbodyExtension body = Spawn<RigidbodyExtension>();
            body.RigidBody.velocity = new Vector3(10, 0, 0);
            SpeedEffect effect = Spawn<SpeedEffect>(e => { Set(e, "rigidbodyExtension", body); Set(e, "minParticleSpeed", 1f); Set(e, "maxParticleSpeed", 5f); Set(e, "maxSpeed", 20f); Set(e, "matchDirectionWithVelocity", true); });
            AntiMovementTexture road = Spawn<AntiMovementTexture>(t => { t.gameObject.AddComponent<MeshRenderer>().material = glass; Set(t, "targetRigidbody", body.RigidBody); Set(t, "axisToMove", new AxisToggle { x = true }); Set(t, "multiplier", Vector3.one); });
            StandIn.Frame(0.5f);
            Assert.Equal(3f, effect.GetComponent<ParticleSystem>().main.startSpeed.constant);
            Assert.True(effect.transform.forward == Vector3.right);
            Assert.Equal(new Vector2(-5, 0), road.GetComponent<Renderer>().material.mainTextureOffset);

            Material high = new Material(glass), medium = new Material(glass), low = new Material(glass);
            Material Chosen(int memory)
            {
                StandIn.SetDevice(false, memory);
                return Spawn<DeviceDependantMaterials>(d => { Set(d, "highQualityMaterial", high); Set(d, "mediumQualityMaterial", medium); Set(d, "lowQualityMaterial", low); })
                    .GetComponent<Renderer>().sharedMaterial;
            }
            Assert.Equal(new[] { high, medium, low }, new[] { Chosen(4096), Chosen(1000), Chosen(500) });

            Transform pivot = new GameObject("Pivot").transform, turned = new GameObject("Turned").transform, far = new GameObject("Far").transform;
            turned.rotation = Quaternion.Euler(0, 90, 0);
            far.position = new Vector3(25, 0, 0);
            Spawn<PositionalColoring>(p => { Set(p, "mat", glass); Set(p, "closeColor", Color.black); Set(p, "farColor", Color.white); Set(p, "fadeType", Graph.EXPONENTIAL); Set(p, "power", 2f); Set(p, "target", far); Set(p, "rotationTarget", turned); Set(p, "pivot", pivot); });
            StandIn.Frame();
            Assert.True(glass.color == new Color(0.25f, 0.25f, 0.25f));

            Sprite[] sprites = { Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero), Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero) };
            SpriteCollection collection = Asset<SpriteCollection>(("sprites", sprites));
            SpriteRenderer tile = new GameObject("Tile").AddComponent<SpriteRenderer>();
            collection.Apply(tile.gameObject);
            Assert.Contains(tile.sprite, sprites);
        }

        [Fact]
        public void H15_ScoreAndDisplays()
        {
            ApplicationManager manager = ApplicationManager.Instance;
            Score asset = Asset<Score>(("autoSave", true), ("key", "Coins"));
            Score score = Object.Instantiate(asset);
            ScoreDisplay display = Spawn<ScoreDisplay>(d => Set(d, "score", score));
            GameObject popup = StandIn.Prefab("Popup");
            popup.AddComponent<Poolable>();
            Set(popup.AddComponent<PoolableScoreDisplay>(), "score", score);
            Animator shown = PoolManager.Spawn(popup.GetComponent<Poolable>()).GetComponent<Animator>();
            int changes = 0;
            score.OnScoreChanged += () => changes++;

            score.AddPoints(2.7f);
            score.AddPoints(1);
            Assert.Equal((3, 3f, 2), (score.IntValue, score.FloatValue, changes));
            Assert.Equal("3.00", Shown(display));
            Assert.True(shown.GetBool("Showing"));
            score.SetPoints(12.5f);
            Assert.Equal("12.50", Shown(display));
            StandIn.Run(2.1f);
            Assert.False(shown.GetBool("Showing"));
            StandIn.Run(1.1f);
            Assert.False(shown.GetComponent<Poolable>().Alive || shown.gameObject.activeSelf);

            score.SetPoints(1);
            Assert.Equal("1.00".PadRight(10, '\0'), display.GetComponent<Text>().text);
            StandIn.Focus(false);
            Assert.Equal(1f, Object.Instantiate(asset).FloatValue);
            Set(asset, "autoSave", false);
            Assert.Equal(0f, Object.Instantiate(asset).FloatValue);

            float measured = 0;
            Transform goal = new GameObject("Goal").transform;
            goal.position = new Vector3(0, 4, 3);
            UnityFloatEvent measuredEvent = new UnityFloatEvent();
            measuredEvent.AddListener(d => measured = d);
            Spawn<DistanceMeasurement>(m => { Set(m, "target", goal); Set(m, "OnDistanceMeasured", measuredEvent); });
            RigidbodyExtension car = Spawn<RigidbodyExtension>();
            car.RigidBody.velocity = new Vector3(0, 0, 10);
            SpeedDisplay speed = Spawn<SpeedDisplay>(s => { Set(s, "target", car); Set(s, "unitMultiplier", 3.6f); Set(s, "format", "{0:0}"); });
            LoopingStopwatch stopwatch = Spawn<LoopingStopwatch>();
            TimerDisplay timer = Spawn<TimerDisplay>(t => Set(t, "timer", stopwatch));
            stopwatch.StartTimer();
            StandIn.Run(1.5f);
            Assert.Equal((5f, "36"), (measured, Shown(speed)));
            Assert.InRange(float.Parse(Shown(timer)), 1.45f, 1.55f);
            stopwatch.StopTimer();
            Assert.Equal(0f, stopwatch.Value);
            StandIn.Run(0.5f);
            Assert.InRange(stopwatch.Value, 0.45f, 0.55f);

            TextExtension text = new GameObject("Count").AddComponent<TextExtension>();
            text.SetIntValue(7);
            Assert.Equal("7", text.text);
        }

        [Fact]
        public void H17_NetworkedInput()
        {
            NetworkUserInput input = Spawn<NetworkUserInput>(n => { Set(n, "axisToUse", new[] { "Horizontal" }); Set(n, "buttonsToUse", new[] { "Jump" }); });
            StandIn.SetAxis("Horizontal", 0.75f);
            StandIn.SetButton("Jump", true);
            StandIn.Frame();
            Assert.Equal(0.75f, input.GetAxis("Horizontal"));

            input.isLocalPlayer = false;
            StandIn.SetAxis("Horizontal", 0f);
            StandIn.SetButton("Jump", false);
            StandIn.Frame();
            Assert.Equal(0.75f, input.GetAxis("Horizontal"));
            Assert.True(input.GetButton("Jump"));
            Assert.Throws<KeyNotFoundException>(() => input.GetAxis("Vertical"));
            Assert.Throws<NotSupportedException>(() => input.GetButtonDown("Jump"));
        }

        [Fact]
        public void H12_RecordPlayBackAndRebuildParts()
        {
            // Recorded at its interval, paused time left out, saved; played back after a restart
            Recorder.RecordingState state = new Recorder.RecordingState();
            Recorder recorder = Spawn<Recorder>(r => { Set(state, "component", r.transform); Set(r, "recordingStates", new[] { state }); });
            foreach (float x in new[] { 1f, 9f, 2f, 3f })
            {
                recorder.transform.position = new Vector3(x, 0, 0);
                if (x == 9) recorder.Pause();
                StandIn.Run(0.25f);
                recorder.Start();
            }
            recorder.Save("Run");
            StandIn.Quit();
            StandIn.Reset(DataPath);
            RecordingPlayback playback = Spawn<RecordingPlayback>();
            playback.Load("Run");
            playback.Play();
            var seen = new List<float>();
            for (int i = 0; i < 3; i++) { StandIn.Run(0.25f); seen.Add(playback.transform.position.x); }
            Assert.Equal(new[] { 1f, 2f, 3f }, seen);

            // Presets: settings alone, or with the motion too
            Rigidbody body = new GameObject("Body").AddComponent<Rigidbody>();
            body.drag = 2;
            body.velocity = new Vector3(0, 3, 4);
            RigidbodyData preset = Asset<RigidbodyData>(("data", new RigidbodySerializer(body)));
            body.drag = 0;
            body.velocity = Vector3.up;
            preset.Apply(body);
            Assert.True(body.drag == 2 && body.velocity == Vector3.up);
            Set(preset, "applyDynamics", true);
            preset.Apply(body);
            Assert.Equal(new Vector3(0, 0, 5), body.velocity);
            Rigidbody2D body2D = new GameObject("Body2D").AddComponent<Rigidbody2D>();
            body2D.gravityScale = 0;
            Rigidbody2DData preset2D = Asset<Rigidbody2DData>(("data", new Rigidbody2DSerializer(body2D)));
            body2D.gravityScale = 3;
            preset2D.Apply(body2D);
            Assert.Equal(0f, body2D.gravityScale);
            Recorder.RecordingState state2D = new Recorder.RecordingState();
            Set(state2D, "component", body2D);
            Assert.IsType<Rigidbody2DRecord>(state2D.CreateState(0));

            // A dynamic object saves its parts and clears them; the next run builds them again from their prefabs
            DynamicGameObject Wall(bool loadOnStart)
            {
                PrefabConnection brick = Asset<PrefabConnection>(("id", 7));
                brick.Prefab = StandIn.Prefab("Brick");
                Set(brick.Prefab.AddComponent<DynamicPart>(), "prefabConnection", brick);
                PrefabConnection key = Asset<PrefabConnection>(("id", 8));
                key.name = "Wall";
                DynamicGameObject built = Spawn<DynamicGameObject>(d => { Set(d, "key", key); Set(d, "loadOnStart", loadOnStart); });
                new GameObject("Row").transform.SetParent(built.transform);
                if (!loadOnStart) Object.Instantiate(brick.Prefab, built.transform.Find("Row")).transform.localPosition = new Vector3(1, 2, 0);
                return built;
            }
            DynamicGameObject wall = Wall(false);
            wall.Save();
            wall.Clear();
            StandIn.Frame();
            Assert.Empty(wall.GetComponentsInChildren<DynamicPart>());
            StandIn.Quit();
            StandIn.Reset(DataPath);
            wall = Wall(true);
            StandIn.Frame();
            DynamicPart part = Assert.Single(wall.GetComponentsInChildren<DynamicPart>());
            Assert.True(part.transform.parent.name == "Row" && part.transform.localPosition == new Vector3(1, 2, 0));
        }
    }
}
