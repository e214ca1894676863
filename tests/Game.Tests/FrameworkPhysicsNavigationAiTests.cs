// The framework's vehicle kit, faux physics, trigger zones, movers and paths, and AI.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using Zenrovan;
using Zenrovan.Audio;
using Zenrovan.Behavioural;
using Zenrovan.Behavioural.UtilityMachine;
using Zenrovan.FauxPhysics;
using Zenrovan.FauxPhysics.Triggers;
using Zenrovan.Navigation;
using Zenrovan.Navigation.AStar;
using Zenrovan.Navigation.Avoidance;
using Zenrovan.UserInput;
using Zenrovan.Vehicle;

namespace Game.Tests
{
    public class FrameworkPhysicsNavigationAiTests : EngineTest
    {
        private static void Step(int steps = 1)
        {
            for (int i = 0; i < steps; i++) StandIn.Frame(0.02f);
        }

        /// <summary>A box collider on a new object; with body, it has a Rigidbody too (one side of a trigger pair must move).</summary>
        private static BoxCollider Box(Vector3 position, bool body = false, int layer = 0)
        {
            GameObject go = new GameObject("Box");
            go.transform.position = position;
            go.layer = layer;
            if (body) go.AddComponent<Rigidbody>();
            return go.AddComponent<BoxCollider>();
        }

        private static T Zone<T>(Vector3 position, System.Action<T> setup = null) where T : Component
        {
            return Spawn<T>(t =>
            {
                t.transform.position = position;
                t.gameObject.AddComponent<BoxCollider>().isTrigger = true;
                setup?.Invoke(t);
            });
        }

        [Fact]
        public void H8_TriggerZones()
        {
            var entered = new List<Component>();
            var exited = new List<Component>();
            Trigger trigger = Zone<Trigger>(Vector3.zero, t =>
            {
                t.monitorColliders = true;
                Set(t, "layerFilter", (LayerMask)(1 << 8));
                t.OnTriggerEntered.AddListener(entered.Add);
                t.OnTriggerExited.AddListener(exited.Add);
            });
            int intersect = 0, clear = 0;
            TriggerGroup group = Spawn<TriggerGroup>(g =>
            {
                Set(g, "triggers", new[] { trigger });
                g.onIntersect.AddListener(() => intersect++);
                g.onNotIntersect.AddListener(() => clear++);
            });
            BoxCollider other = Box(new Vector3(5, 0, 0), body: true);
            BoxCollider player = Box(new Vector3(5, 0, 0), body: true, layer: 8);
            Step();
            Assert.Empty(entered);

            other.transform.position = player.transform.position = new Vector3(0.5f, 0, 0);
            Step(2);
            Assert.Equal(new Component[] { player }, entered);
            Assert.True(trigger.IsIntersecting());
            Assert.False(trigger.IsIntersecting(new List<GameObject> { player.gameObject }));
            Assert.Equal(1, intersect);

            player.transform.position = new Vector3(5, 0, 0);
            Step();
            Assert.Equal(new Component[] { player }, exited);
            Assert.False(trigger.IsIntersecting());
            Assert.Equal(1, clear);
        }

        [Fact]
        public void H8_PortalPositionAndSpeedZones()
        {
            PortalTrigger a = Zone<PortalTrigger>(Vector3.zero), b = Zone<PortalTrigger>(new Vector3(10, 0, 0));
            Set(a, "linkedPortal", b);
            Set(b, "linkedPortal", a);
            var traversed = new List<Component>();
            b.onPortalTraversed.AddListener(traversed.Add);
            BoxCollider traveller = Box(new Vector3(0.5f, 0, 0), body: true);
            Step();
            Assert.Equal(new Vector3(10.5f, 0, 0), traveller.transform.position);
            Assert.Equal(new Component[] { traveller }, traversed);
            Step(2);
            Assert.Equal(new Vector3(10.5f, 0, 0), traveller.transform.position);
            traveller.transform.position = new Vector3(20, 0, 0);
            Step();
            traveller.transform.position = new Vector3(10.2f, 0, 0);
            Step();
            Assert.True(new Vector3(0.2f, 0, 0) == traveller.transform.position);

            string side = "";
            Zone<PositionTrigger>(new Vector3(0, 0, 50), p =>
            {
                Set(p, "onEnterDirectionCorrect", Event(() => side += "correct "));
                Set(p, "onEnterDirectionIncorrect", Event(() => side += "incorrect "));
            });
            Box(new Vector3(0.4f, 0, 50), body: true);
            Step();
            Box(new Vector3(-0.4f, 0, 50), body: true);
            Step();
            Assert.Equal("correct incorrect ", side);

            var caught = new List<float>();
            SpeedTrigger speed = Zone<SpeedTrigger>(new Vector3(0, 0, 100));
            speed.OnSpeedCaught.AddListener((c, v) => caught.Add(v));
            Box(new Vector3(0, 0, 100), body: true).GetComponent<Rigidbody>().velocity = new Vector3(0, 10, 0);
            Box(new Vector3(0, 0, 100), body: true).GetComponent<Rigidbody>().velocity = new Vector3(0, 12, 0);
            Step();
            Assert.Equal(new[] { 12f }, caught);
        }

        [Fact]
        public void H8_DelayedStayProximityRaycastAndMaterialZones()
        {
            var delayed = new List<Component>();
            Zone<DelayedTrigger>(Vector3.zero, d => d.onDelayedEnter.AddListener(delayed.Add));
            BoxCollider stays = Box(Vector3.zero, body: true), leaves = Box(Vector3.zero, body: true);
            Step(25);
            leaves.transform.position = new Vector3(5, 0, 0);
            StandIn.Run(1);
            Assert.Equal(new Component[] { stays }, delayed);

            var stayed = new List<Component>();
            Zone<TriggerStay>(new Vector3(0, 0, 50), t =>
            {
                t.positionPerfect = true;
                t.onTriggerStay.AddListener(stayed.Add);
            });
            BoxCollider inside = Box(new Vector3(0, 0, 50.2f), body: true);
            Box(new Vector3(0, 0, 50.9f), body: true);
            Step(3);
            Assert.Equal(new Component[] { inside, inside }, stayed);

            var sensed = new List<float>();
            ProximitySensor sensor = Zone<ProximitySensor>(new Vector3(0, 0, 100), p => Set(p, "range", 2f));
            Box(new Vector3(0, 0, 100.5f), body: true);
            Box(new Vector3(0, 0, 100.8f), body: true);
            Step(2);
            Assert.Equal(0.75f, sensor.Value, 3);
            sensor.transform.position = new Vector3(0, 0, 120);
            Step();
            Assert.Equal(0f, sensor.Value);

            var hits = new List<Component>();
            Transform eye = new GameObject("Eye").transform;
            eye.position = new Vector3(0, 0, 150);
            Spawn<RaycastTrigger>(r =>
            {
                Set(r, "raycastPoint", eye);
                Set(r, "raycastLength", 3f);
                r.OnRaycastHit.AddListener(hits.Add);
            });
            BoxCollider wall = Box(new Vector3(0, 0, 152));
            Step(2);
            wall.transform.position = new Vector3(0, 0, 154);
            Step();
            Assert.Equal(new Component[] { wall, wall }, hits);
            // In 2D the ray runs along the cast point's right axis
            Spawn<RaycastTrigger>(r =>
            {
                r.is2D = true;
                Set(r, "raycastPoint", eye);
                Set(r, "raycastLength", 3f);
                r.OnRaycastHit.AddListener(hits.Add);
            });
            BoxCollider2D wall2D = new GameObject("Wall2D").AddComponent<BoxCollider2D>();
            wall2D.transform.position = new Vector3(2, 0, 0);
            Step();
            Assert.Equal(wall2D, hits[hits.Count - 1]);

            PhysicMaterial ice = new PhysicMaterial();
            int onIce = 0;
            MaterialTrigger material = Zone<MaterialTrigger>(new Vector3(0, 0, 200), m => Set(m, "materialTriggers", Entries(typeof(MaterialTrigger), "MaterialEvent", new object[] { "material", ice, "onMaterialEntered", Event(() => onIce++) })));
            Box(new Vector3(0, 0, 200), body: true).sharedMaterial = ice;
            Box(new Vector3(0, 0, 200), body: true).sharedMaterial = new PhysicMaterial();
            Step();
            Assert.Equal(1, onIce);

            // In 2D the zone takes 2D colliders, which carry no 3D material: nothing fires, nothing throws.
            Spawn<MaterialTrigger>(m =>
            {
                m.is2D = true;
                m.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
                Set(m, "materialTriggers", Entries(typeof(MaterialTrigger), "MaterialEvent", new object[] { "material", ice, "onMaterialEntered", Event(() => onIce++) }));
            });
            GameObject body2D = new GameObject("Body2D");
            body2D.AddComponent<Rigidbody2D>();
            body2D.AddComponent<BoxCollider2D>();
            Step();
            Assert.Equal(1, onIce);
            Assert.DoesNotContain(StandIn.Log, line => line.StartsWith("Exception"));
        }

        [Fact]
        public void H7_SpringAndThruster()
        {
            Rigidbody car = new GameObject("Car").AddComponent<Rigidbody>();
            Transform ground = Box(new Vector3(0, -0.5f, 0)).transform;
            RaycastSpring spring = Spawn<RaycastSpring>(r =>
            {
                Set(r, "rBody", car);
                Set(r, "forcePoint", r.transform);
                Set(r, "damping", 0f);
                Set(r, "layerMask", (LayerMask)1);
                Set(r, "compressionGraph", AnimationCurve.Constant(0, 1, 1));
            }, parent: car.transform);
            RaycastSpring flying = Spawn<RaycastSpring>(r =>
            {
                Set(r, "rBody", new GameObject("Plane").AddComponent<Rigidbody>());
                Set(r, "forcePoint", r.transform);
                Set(r, "compressionGraph", AnimationCurve.Constant(0, 1, 1));
            });
            car.transform.position = new Vector3(0, 0.3f, 0);
            flying.transform.position = new Vector3(0, 10, 0);
            Zenrovan.Vehicle.GroundedControl control = Spawn<Zenrovan.Vehicle.GroundedControl>(g =>
            {
                Set(g, "controlSprings", new[] { spring, flying });
                Set(g, "driveSprings", new[] { flying, spring });
            });
            StandIn.Run(0.2f);
            Assert.True(spring.Grounded);
            Assert.True(car.velocity.y > 0);
            Assert.False(flying.Grounded);
            Assert.False(control.ControlGrounded);
            Assert.True(control.DriveGrounded);
            // The ray is cast again on each physics step
            ground.position = new Vector3(0, -50, 0);
            Step();
            Assert.False(spring.Grounded);
            ground.position = car.transform.position - new Vector3(0, 0.7f, 0);
            Step();
            Assert.True(spring.Grounded);

            Rigidbody rocket = new GameObject("Rocket").AddComponent<Rigidbody>();
            Spawn<Thruster>(t =>
            {
                Set(t, "force", new Vector3(0, 0, 10));
                Set(t, "fuel", 0.05f);
                Set(t, "fuelRate", 1f);
            }, parent: rocket.transform);
            Step(10);
            Assert.Equal(0.6f, rocket.velocity.z, 3);
        }

        [Fact]
        public void H7_RailSteeringRotationCorrectionAndGroundContact()
        {
            RailMovement rail = Spawn<RailMovement>(r => Set(r, "autoSteer", true));
            rail.SetTarget(Box(new Vector3(10, 0, 10)).transform);
            rail.RigidBody.velocity = new Vector3(2, 0, 5);
            Step();
            Assert.True(rail.RigidBody.angularVelocity.y > 0);
            Assert.Equal(0, rail.RigidBody.velocity.x, 3);
            // Reversing with directional targeting steers by the target's opposite direction
            RailMovement reverse = Spawn<RailMovement>(r => { Set(r, "autoSteer", true); Set(r, "autoDirectionalTargeting", true); });
            reverse.SetTarget(Box(new Vector3(1, 0, -10)).transform);
            reverse.RigidBody.velocity = new Vector3(0, 0, -5);
            Step();
            Assert.True(reverse.RigidBody.angularVelocity.y < 0);

            Rigidbody tilted = new GameObject("Tilted").AddComponent<Rigidbody>();
            tilted.transform.rotation = Quaternion.Euler(0, 0, 30);
            tilted.gameObject.AddComponent<CorrectRotation>();
            Step();
            Assert.True(tilted.angularVelocity.z < 0);

            PhysicMaterial mud = new PhysicMaterial();
            int entered = 0;
            Rigidbody buggy = new GameObject("Buggy").AddComponent<Rigidbody>();
            GroundSubstanceReactions wheel = Spawn<GroundSubstanceReactions>(g =>
            {
                Set(g, "checkPoint", g.transform);
                Set(g, "layerMask", (LayerMask)1);
                Set(g, "substanceReactions", Entries(typeof(GroundSubstanceReactions), "SubstanceReaction", new object[] { "substance", mud, "onEnterSubstance", Event(() => entered++) }));
                g.gameObject.AddComponent<Thruster>();
                Set(g.GetComponent<Thruster>(), "mustBeGrounded", true);
                Set(g.GetComponent<Thruster>(), "force", Vector3.up);
            }, parent: buggy.transform);
            Box(new Vector3(0, -0.55f, 50)).sharedMaterial = mud;
            buggy.transform.position = new Vector3(0, 1, 50);
            Step(2);
            Assert.False(wheel.Contacting);
            Assert.Equal(Vector3.zero, buggy.velocity);
            buggy.transform.position = new Vector3(0, 0, 50);
            Step(2);
            Assert.True(wheel.Contacting);
            Assert.Same(mud, wheel.CurrentSubstance);
            Assert.Equal(1, entered);
            Assert.True(buggy.velocity.y > 0);
        }

        private class ForceProbe : MonoBehaviour, IForceReceiver
        {
            public readonly List<Vector3> forces = new List<Vector3>();

            public void ApplyForce(Vector3 position, Vector3 force)
            {
                forces.Add(force);
            }
        }

        [Fact]
        public void H7_ExplosionsHollywoodHitsPropagationAndSeparation()
        {
            Explosion explosion = Spawn<Explosion>(e => Set(e, "layermask", (LayerMask)~0));
            Rigidbody near = Box(new Vector3(2, 0, 0), body: true).GetComponent<Rigidbody>();
            Rigidbody far = Box(new Vector3(20, 0, 0), body: true).GetComponent<Rigidbody>();
            explosion.Explode();
            Explosion2D explosion2D = Spawn<Explosion2D>(e => Set(e, "layermask", (LayerMask)~0));
            Rigidbody2D near2D = new GameObject("Near2D").AddComponent<Rigidbody2D>();
            near2D.transform.position = new Vector3(0, -2, 0);
            near2D.gameObject.AddComponent<BoxCollider2D>();
            explosion2D.Explode();
            Step(2);
            Assert.True(near.velocity.x > 0);
            Assert.Equal(Vector3.zero, far.velocity);
            Assert.True(near2D.velocity.y < 0);

            Rigidbody stunt = Spawn<HollywoodCollisions>(h => Set(h, "layerMask", (LayerMask)1), "Stunt").GetComponent<Rigidbody>();
            stunt.transform.position = new Vector3(0, 0, 50);
            Collider wall = Box(new Vector3(-1, 0, 50));
            stunt.SendMessage("OnCollisionEnter", new Collision(wall, Vector3.right, new Vector3(1, 0, 0), new ContactPoint(new Vector3(-0.5f, 0, 50), Vector3.right)));
            Assert.Equal(Vector3.zero, stunt.velocity);
            stunt.SendMessage("OnCollisionEnter", new Collision(wall, Vector3.right, new Vector3(5, 0, 0), new ContactPoint(new Vector3(-0.5f, 0, 50), Vector3.right)));
            Assert.True(stunt.velocity.x > 0);

            ForcePropagator propagator = Spawn<ForcePropagator>(p =>
            {
                new GameObject("Part").AddComponent<ForceProbe>().transform.SetParent(p.transform);
                new GameObject("Part").AddComponent<ForceProbe>().transform.SetParent(p.transform);
            });
            propagator.ApplyForce(Vector3.zero, Vector3.up);
            Assert.All(propagator.GetComponentsInChildren<ForceProbe>(), probe => Assert.Equal(new[] { Vector3.up }, probe.forces));

            GameObject panel = new GameObject("Panel");
            Spawn<RigidbodySeperator>(r => Set(r, "seperationObjects", new[] { panel })).Seperate();
            Assert.NotNull(panel.GetComponent<Rigidbody>());
        }

        private static VehicleController Car(bool automatic, out WheelCollider[] wheels)
        {
            WheelCollider[] made = wheels = new WheelCollider[2];
            return Spawn<VehicleController>(c =>
            {
                for (int i = 0; i < 2; i++)
                {
                    made[i] = new GameObject("Wheel").AddComponent<WheelCollider>();
                    made[i].transform.SetParent(c.transform);
                }
                Set(c, "driveWheels", made);
                Set(c, "brakingWheels", Entries(typeof(VehicleController), "BrakeWheel", new object[] { "wheelCollider", made[0], "power", 1000f }));
                Set(c, "handbrakeWheels", Entries(typeof(VehicleController), "BrakeWheel", new object[] { "wheelCollider", made[1], "power", 500f }));
                Set(c.GetComponent<Gearbox>(), "automatic", automatic);
                Set(c.GetComponent<Gearbox>(), "forwardGears", new[] { new Gearbox.Gear { maxSpeed = 20 }, new Gearbox.Gear { maxSpeed = 40 } });
                Set(c.GetComponent<Motor>(), "torqueCurve", AnimationCurve.Constant(0, 1, 0.5f));
                Set(c.GetComponent<Motor>(), "inputObject", ScriptableObject.CreateInstance<CrossPlatformUserInput>());
                Set(c.GetComponent<Motor>(), "refillOnAwake", true);
            });
        }

        [Fact]
        public void H6_VehicleDrivesShiftsBrakesAndBoosts()
        {
            VehicleController car = Car(true, out WheelCollider[] wheels);
            Gearbox gearbox = car.GetComponent<Gearbox>();
            Motor motor = car.GetComponent<Motor>();
            int shifts = 0;
            gearbox.onGearChanged.AddListener(() => shifts++);
            Step();
            car.Accelerate(1);
            Assert.Equal(25f, wheels[0].motorTorque);
            Assert.Equal(25f, wheels[1].motorTorque);

            StandIn.SetButton("Boost", true);
            StandIn.Run(1);
            car.Accelerate(1);
            Assert.Equal(37.5f, wheels[0].motorTorque, 3);
            Assert.Equal(4f, motor.BoostLevel, 1);
            StandIn.SetButton("Boost", false);

            Gearbox.Gear first = gearbox.CurrentGear;
            car.RigidBody.velocity = new Vector3(0, 0, 20);
            car.Accelerate(1);
            Assert.Equal(1, shifts);
            Assert.Same(first, gearbox.CurrentGear);
            StandIn.Run(0.2f);
            Assert.NotSame(first, gearbox.CurrentGear);
            Assert.Equal(40f, car.MaxSpeed);
            car.RigidBody.velocity = new Vector3(0, 0, 30);
            car.Accelerate(1);
            Assert.Equal(0.75f, motor.TorquePoint, 3);
            Assert.Equal(25f, wheels[0].motorTorque);

            car.Brake(-0.5f);
            car.Handbrake(1);
            Assert.Equal(500f, wheels[0].brakeTorque);
            Assert.Equal(500f, wheels[1].brakeTorque);

            Gearbox manual = Car(false, out WheelCollider[] manualWheels).GetComponent<Gearbox>();
            Step();
            manual.ChangeUpGear();
            Assert.Equal("N", manual.CurrentGear.name);
            StandIn.Run(0.2f);
            Assert.Equal(20f, manual.GetComponent<VehicleController>().MaxSpeed);
        }

        [Fact]
        public void H6_VehicleHealthDisplayAndWheels()
        {
            PhysicMaterial rock = new PhysicMaterial();
            VehicleController car = Car(true, out WheelCollider[] wheels);
            VehicleHealth health = car.gameObject.AddComponent<VehicleHealth>();
            Set(health, "damagingMaterials", new[] { rock });
            Collider boulder = Box(new Vector3(0, 0, 5)), bush = Box(new Vector3(0, 0, -5));
            boulder.sharedMaterial = rock;
            Slider slider = Spawn<MotorRPMSlider>(m =>
            {
                Set(m, "motorSimulator", car.GetComponent<Motor>());
                AnimationClip flash = new AnimationClip { name = "Limiter" };
                flash.SetCurve("", typeof(Image), "m_Color.a", AnimationCurve.Linear(0, 1, 1, 0));
                Set(m, "limiterClip", flash);
            }).GetComponent<Slider>();
            Text rpm = Spawn<MotorDisplay>(m =>
            {
                Set(m, "targetMotor", car.GetComponent<Motor>());
                Set(m, "rpmDisplay", m.GetComponent<Text>());
                Set(m, "unitMultiplier", 1000f);
            }).GetComponent<Text>();
            Transform rolling = Spawn<RollingWheel>(r => Set(r, "wheelCollider", wheels[0])).transform;
            Transform mesh = Spawn<WheelMovement>(parent: car.transform).transform;
            var emits = new List<bool>();
            Spawn<WheelTracks>(w =>
            {
                Set(w, "wheelCollider", wheels[0]);
                w.OnEmit.AddListener(emits.Add);
            });
            Step();

            car.SendMessage("OnCollisionEnter", new Collision(boulder, Vector3.forward, new Vector3(0, 0, 100)));
            car.SendMessage("OnCollisionEnter", new Collision(bush, Vector3.forward, new Vector3(0, 0, 700)));
            Assert.Equal(100, health.HealthAmount);
            car.SendMessage("OnCollisionEnter", new Collision(boulder, Vector3.forward, new Vector3(0, 0, 700)));
            Assert.Equal(50, health.HealthAmount);

            car.RigidBody.velocity = new Vector3(0, 0, 19.8f);
            Step();
            car.Accelerate(1);
            car.Accelerate(1);
            Step();
            Assert.Equal(1f, slider.value, 3);
            Assert.Equal("1990.00rpm", rpm.text);
            Assert.True(slider.GetComponent<Animation>().IsPlaying("Limiter"));
            Assert.NotEqual(Quaternion.identity, mesh.localRotation);
            Assert.True(new Vector3(0, -0.3f, 0) == rolling.position);

            Box(new Vector3(0, -1.1f, 0));
            wheels[0].forwardSlip = 0.5f;
            Step();
            Assert.True(new Vector3(0, -0.1f, 0) == rolling.position);
            Assert.Equal(new[] { false, false, true }, emits.GetRange(emits.Count - 3, 3));
        }

        [Fact]
        public void H9_MapPathAroundObstaclesAndAgent()
        {
            Map map = Spawn<Map>();
            Spawn<MapGenerator>(g =>
            {
                Set(g, "map", map);
                Set(g, "dimensions", new Vector2(10, 10));
            });
            Assert.Equal(100, map.Size);
            var wall = new List<Vector3>();
            for (int z = -5; z <= 2; z++) wall.Add(new Vector3(0, 0, z + 0.5f));
            MapObstacle obstacle = Spawn<MapObstacle>(o =>
            {
                o.transform.position = new Vector3(0.5f, 0, 0);
                Set(o, "map", map);
                Set(o, "points", wall);
            });
            Assert.False(map.GetNode(new Vector3(0.5f, 0, -4.5f)).available);
            Vector3[] path = map.FindPath(new Vector3(-3.5f, 0, 0.5f), new Vector3(3.5f, 0, 0.5f));
            Assert.Equal(new[] { new Vector3(0.5f, 0, 3.5f), new Vector3(3.5f, 0, 0.5f) }, path);
            // A heavy node is walked around
            map.GetNode(new Vector3(0.5f, 0, 4.5f)).weight = 50;
            Assert.NotEqual(new[] { new Vector3(3.5f, 0, 4.5f) }, map.FindPath(new Vector3(-3.5f, 0, 4.5f), new Vector3(3.5f, 0, 4.5f)));

            // Agents walk around the wall, to the next cell, and stay in their own cell
            void Walk(Vector3 from, Vector3 to)
            {
                MapAgent agent = null;
                TransformMovement walker = Spawn<TransformMovement>(m =>
                {
                    m.transform.position = from;
                    Set(m, "stoppingDistance", 0.3f);
                    Set(m, "maxSpeed", 5f);
                    agent = m.gameObject.AddComponent<MapAgent>();
                    Set(agent, "map", map);
                    Set(agent, "turnDistance", 0.5f);
                });
                int reached = 0;
                agent.onTargetReached += () => reached++;
                agent.OurTarget = new Target(to);
                StandIn.Run(10);
                Assert.True(reached == 1 && !walker.CanMove && Vector3.Distance(walker.transform.position, to) < 0.5f);
            }
            Walk(new Vector3(-3.5f, 0, 0.5f), new Vector3(3.5f, 0, 0.5f));
            Walk(new Vector3(2.5f, 0, 4.5f), new Vector3(3.5f, 0, 4.5f));
            Walk(new Vector3(2.5f, 0, 4.5f), new Vector3(2.4f, 0, 4.6f));
            // A moved obstacle frees the nodes it blocked
            obstacle.transform.position = new Vector3(5.5f, 0, 0);
            obstacle.enabled = false;
            Assert.True(map.GetNode(new Vector3(0.5f, 0, -4.5f)).available);
            Assert.DoesNotContain(StandIn.Log, l => l.Contains("Exception"));
        }

        /// <summary>A driver moving forward at 5 with speed checks on, and optionally a forward ray probe.</summary>
        private static ObstacleAvoidance Driver(Entity key, float z, bool withProbe)
        {
            ObstacleAvoidance driver = Spawn<ObstacleAvoidance>(d =>
            {
                d.transform.position = new Vector3(0, 0, z);
                d.gameObject.AddComponent<BoxCollider>();
                Set(d, "key", key);
                Set(d, "checkSpeed", true);
                var probes = new List<AvoidanceBase>();
                if (withProbe)
                {
                    GameObject probe = new GameObject("Probe");
                    probe.SetActive(false);
                    probe.transform.SetParent(d.transform, false);
                    probes.Add(probe.AddComponent<AvoidanceRay>());
                    Set(probes[0], "baseRangeOnSpeed", false);
                    Set(probes[0], "layerMask", (LayerMask)1);
                    probe.SetActive(true);
                }
                Set(d, "avoidanceObjects", probes.ToArray());
            });
            driver.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);
            return driver;
        }

        [Fact]
        public void H9_MoversAvoidanceAndWaypoints()
        {
            string events = "";
            TransformMovement walker = Spawn<TransformMovement>(m => Set(m, "stoppingDistance", 0.5f));
            DirectionalMovement flyer = Spawn<DirectionalMovement>(m => Set(m, "stoppingDistance", 0.5f));
            walker.OnNewTarget += () => events += "walker ";
            flyer.OnTargetReached += () => events += "flyer ";
            NavMovement navigator = Spawn<NavMovement>(m => Set(m, "stoppingDistance", 0.5f));
            navigator.OnTargetReached += () => events += "navigator ";
            walker.Move(new Target(new Vector3(3, 0, 4)));
            flyer.Move(new Target(new Vector3(0, 0, 5)));
            navigator.Move(new Target(new Vector3(-5, 0, 0)));
            Assert.True(navigator.Moving);
            Assert.Equal("walker ", events);
            StandIn.Run(5);
            Assert.True(Vector3.Distance(walker.transform.position, new Vector3(3, 0, 4)) < 0.6f);
            Assert.True(Vector3.Distance(flyer.transform.position, new Vector3(0, 0, 5)) < 0.6f);
            Assert.True(new Vector3(-5, 0, 0) == navigator.transform.position);
            Assert.Contains("flyer", events);
            Assert.Contains("navigator", events);
            // Avoid sends each mover away from the threat
            flyer.Avoid(flyer.transform.position + Vector3.forward, 3);
            navigator.Avoid(new Vector3(-4, 0, 0));
            Assert.True(flyer.transform.position - Vector3.forward * 3 == flyer.Target.Position);
            StandIn.Run(2);
            Assert.True(new Vector3(-7, 0, 0) == navigator.transform.position);
            // A turned mover goes where it faces, and stops when told
            DirectionalMovement turned = Spawn<DirectionalMovement>(m => m.transform.rotation = Quaternion.Euler(0, 90, 0));
            turned.Move(new Target(new Vector3(9, 0, 0)));
            StandIn.Run(2);
            Assert.True(Vector3.Distance(new Vector3(4, 0, 0), turned.transform.position) < 0.05f);
            turned.Stop();
            StandIn.Run(1);
            Assert.True(Vector3.Distance(new Vector3(4, 0, 0), turned.transform.position) < 0.05f);
            // A paused game gives root motion no velocity
            Time.timeScale = 0;
            StandIn.Frame();
            navigator.SendMessage("OnAnimatorMove");
            Assert.False(float.IsNaN(navigator.GetComponent<UnityEngine.AI.NavMeshAgent>().velocity.x));
            Time.timeScale = 1;

            Entity car = ScriptableObject.CreateInstance<Entity>();
            ObstacleAvoidance driver = Driver(car, 50, true), other = Driver(ScriptableObject.CreateInstance<Entity>(), 100, false);
            Collider rock = Box(new Vector3(0, 0, 60));
            Step(2);
            Assert.Equal(1f, driver.GetAxis("Horizontal"));

            rock.transform.position = new Vector3(0, 0, -100);
            foreach (ObstacleAvoidance agent in new[] { driver, other })
            {
                Spawn<SpeedWaypoint>(w =>
                {
                    w.transform.position = agent.transform.position + new Vector3(-1, 0, 20);
                    BoxCollider area = w.gameObject.AddComponent<BoxCollider>();
                    area.isTrigger = true;
                    area.center = new Vector3(1, 0, -20);
                    Set(w, "key", car);
                    Set(w, "desiredSpeed", 1f);
                });
            }
            Step(10);
            Assert.Equal(-1f, driver.GetAxis("Horizontal"));
            Assert.Null(typeof(AIDriver).GetField("target", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(other));
            Assert.Equal(1f, Mathf.Abs(other.GetAxis("Horizontal")));
        }

        private class RivalTargeter : Targeter
        {
        }

        private static Identification Creature(Entity entity, Vector3 position)
        {
            return Spawn<Identification>(i =>
            {
                i.transform.position = position;
                i.gameObject.AddComponent<BoxCollider>();
                Set(i, "entity", entity);
            });
        }

        /// <summary>A utility machine with a map agent to aim, run by the given targeters that read the sensor under key.</summary>
        private static MapAgent Hunter(Key key, params (Targeter targeter, int priority, Entity[] preferred)[] controllers)
        {
            foreach (var c in controllers)
            {
                Set(c.targeter, "sensorKey", key);
                Set(c.targeter, "priorityMultiplier", c.priority);
                Set(c.targeter, "preferedTargets", new List<Entity>(c.preferred));
            }
            return Spawn<UtilityMachine>(m =>
            {
                m.gameObject.AddComponent<TransformMovement>();
                m.gameObject.AddComponent<MapAgent>();
                Set(m, "controllers", System.Array.ConvertAll(controllers, c => (AIController)c.targeter));
            }).GetComponent<MapAgent>();
        }

        [Fact]
        public void H10_TargeterAimsAtPreferredSensedInterest()
        {
            Entity boss = ScriptableObject.CreateInstance<Entity>(), grunt = ScriptableObject.CreateInstance<Entity>();
            Key key = ScriptableObject.CreateInstance<Key>();
            GlobalSensor sensor = Spawn<GlobalSensor>(g =>
            {
                Set(g, "key", key);
                Set(g, "interestMask", (LayerMask)~0);
                Set(g, "interests", new List<Interest> { new Interest { entity = boss, value = 5 }, new Interest { entity = grunt, value = 1 } });
            });
            Identification far = Creature(boss, new Vector3(0, 0, 8)), near = Creature(grunt, new Vector3(0, 0, 3));
            Creature(ScriptableObject.CreateInstance<Entity>(), new Vector3(0, 0, 1));
            Creature(boss, new Vector3(0, 0, 30));
            MapAgent agent = Hunter(key, (ScriptableObject.CreateInstance<Targeter>(), 1, new[] { boss, grunt }));
            StandIn.Run(1.1f);
            Assert.Equal(2, sensor.DetectionCount);
            Assert.Same(near, GlobalSensor.GetClosestInterest(key, Vector3.zero));
            Assert.Same(far, GlobalSensor.GetPriorityInterest(key, false));
            Assert.Same(far.transform, agent.OurTarget.Transform);
            far.transform.position = new Vector3(0, 0, 50);
            StandIn.Run(1);
            Assert.Equal(1, sensor.DetectionCount);
            Assert.Same(near.transform, agent.OurTarget.Transform);
            Assert.False(sensor.IsMonitoringIdentity(far));

            // The tag mask leaves out the colliders with that tag; with nothing detected nothing is reported
            int found = 0;
            sensor.OnInterestFound += () => found++;
            Set(sensor, "tagMask", "Finish");
            near.tag = "Finish";
            StandIn.Run(1);
            Assert.Equal((0, 0), (sensor.DetectionCount, found));
            Assert.Null(sensor.GetClosestInterest());
        }

        [Fact]
        public void H10_MemoryPriorityLocksAndHealth()
        {
            Entity boss = ScriptableObject.CreateInstance<Entity>(), grunt = ScriptableObject.CreateInstance<Entity>();
            Key key = ScriptableObject.CreateInstance<Key>();
            GlobalSensor first = Spawn<GlobalSensor>(g =>
            {
                Set(g, "key", key);
                Set(g, "interestMask", (LayerMask)~0);
            });
            Identification bossCreature = Creature(boss, new Vector3(0, 0, 8)), gruntCreature = Creature(grunt, new Vector3(0, 0, 3));
            Box(new Vector3(0, 0, 1));
            MapAgent agent = Hunter(key, (ScriptableObject.CreateInstance<Targeter>(), 1, new[] { boss }), (ScriptableObject.CreateInstance<RivalTargeter>(), 2, new[] { grunt }));
            StandIn.Run(1.1f);
            Assert.Same(gruntCreature.transform, agent.OurTarget.Transform);
            MapAgent loyal = Hunter(key, (ScriptableObject.CreateInstance<Targeter>(), 2, new[] { boss }), (ScriptableObject.CreateInstance<RivalTargeter>(), 1, new[] { grunt }));
            StandIn.Run(1.1f);
            Assert.Same(bossCreature.transform, loyal.OurTarget.Transform);
            Assert.Same(gruntCreature, GlobalSensor.GetClosestInterest(key, Vector3.zero));
            Assert.Same(gruntCreature, GlobalSensor.GetPriorityInterest(key));

            // A reloaded scene's sensor takes the key over
            Object.Destroy(first.gameObject);
            StandIn.Frame();
            GlobalSensor reloaded = Spawn<GlobalSensor>(g => Set(g, "key", key));
            Assert.Same(reloaded, GlobalSensor.GetSensor(key));

            AIMachine memory = agent.GetComponent<UtilityMachine>();
            int sets = 0;
            memory.onMemorySet += () => sets++;
            memory.IncrementInt("kills");
            memory.IncrementInt("kills");
            memory.SetBoolTrue("angry");
            Assert.Equal(2, memory.GetMemory<int>("kills"));
            Assert.True(memory.GetMemory<bool>("angry"));
            memory.Reset();
            Assert.Equal(0, memory.GetMemory<int>("kills"));
            Assert.Equal(4, sets);

            int depleted = 0;
            Health health = Spawn<Health>(h => Set(h, "regenerate", true));
            health.OnHealthDepleted += () => depleted++;
            Step();
            health.Hurt(30);
            StandIn.Run(0.5f);
            Assert.InRange(health.HealthAmount, 74, 76);
            health.Hurt(200f);
            StandIn.Run(0.5f);
            Assert.Equal(0, health.HealthAmount);
            Assert.Equal(1, depleted);
        }

        [Fact]
        public void H10_DamagersHurtHealthInRangeWithCooldown()
        {
            DataDictionary attack = ScriptableObject.CreateInstance<DataDictionary>();
            attack.Initialize(new Dictionary<string, object> { { "AnimatorTrigger", "Bite" }, { "Damage", 30 }, { "Range", 2f }, { "AttackRate", 1f }, { "DamageDelay", 0.2f } });
            AudioCollection sounds = ScriptableObject.CreateInstance<AudioCollection>();
            Set(sounds, "audios", new[] { AudioClip.Create("Hit", 4410, 1, 44100, false) });
            Set(sounds, "setting", ScriptableObject.CreateInstance<AudioSetting>());
            Health near = Spawn<Health>(h => h.gameObject.AddComponent<BoxCollider>());
            Health far = Spawn<Health>(h => { h.transform.position = new Vector3(0, 0, 5); h.gameObject.AddComponent<BoxCollider>(); });
            int damaged = 0;
            Damager biter = Spawn<Damager>(d =>
            {
                d.transform.position = new Vector3(0, 0, 1);
                Set(d, "attackData", attack);
                d.onDamage += () => damaged++;
            });
            biter.OurTarget = new Target(far.transform);
            StandIn.Run(1.5f);
            Assert.Equal(100, far.HealthAmount);
            biter.OurTarget = new Target(near.transform);
            StandIn.Run(0.1f);
            Assert.Equal(100, near.HealthAmount);
            StandIn.Run(0.3f);
            Assert.Equal(70, near.HealthAmount);
            StandIn.Run(0.5f);
            Assert.Equal(70, near.HealthAmount);
            StandIn.Run(0.7f);
            Assert.Equal((40, 2), (near.HealthAmount, damaged));

            AreaDamager blast = Spawn<AreaDamager>(d =>
            {
                Set(d, "attackData", attack);
                Set(d, "attackSounds", sounds);
                Set(d, "particleEffect", d.gameObject.AddComponent<ParticleSystem>());
                Set(d, "damageMask", (LayerMask)~0);
                Set(d, "damageRadius", 1.5f);
            });
            blast.Attack();
            StandIn.Run(0.3f);
            Assert.Equal((10, 100), (near.HealthAmount, far.HealthAmount));
            Assert.True(blast.GetComponent<ParticleSystem>().isPlaying);

            // A second blast hurts only what it finds now, not what the first one found
            Health[] row = new Health[3];
            for (int i = 0; i < 3; i++)
            {
                float z = 20 + 3 * i;
                row[i] = Spawn<Health>(h => { h.transform.position = new Vector3(0, 0, z); h.gameObject.AddComponent<BoxCollider>(); });
            }
            blast.transform.position = new Vector3(0, 0, 22);
            Set(blast, "damageRadius", 5f);
            blast.Attack();
            StandIn.Run(0.3f);
            row[0].GetComponent<Collider>().enabled = row[1].GetComponent<Collider>().enabled = false;
            blast.Attack();
            StandIn.Run(0.3f);
            Assert.Equal((70, 70, 40), (row[0].HealthAmount, row[1].HealthAmount, row[2].HealthAmount));

            // Synced attacks report their damage too
            int synced = 0;
            Spawn<Damager>(d =>
            {
                d.transform.position = row[2].transform.position;
                Set(d, "attackData", attack);
                Set(d, "syncAttacks", true);
                Set(d, "timeKeeperObject", d.gameObject.AddComponent<Clock>());
                d.onDamage += () => synced++;
            }).OurTarget = new Target(row[2].transform);
            StandIn.Run(0.5f);
            Assert.Equal((10, 1), (row[2].HealthAmount, synced));
        }

        private class Clock : MonoBehaviour, Zenrovan.Timing.ITimeKeeper
        {
            public float Time => UnityEngine.Time.time;
        }
    }
}
