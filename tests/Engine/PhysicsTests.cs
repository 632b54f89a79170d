using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Engine
{
    /// <summary>Records the physics and animation messages its object receives.</summary>
    public class MessageProbe : MonoBehaviour
    {
        public List<string> log = new List<string>();
        public List<Collision> collisions = new List<Collision>();

        private void OnTriggerEnter(Collider col) { log.Add("TriggerEnter " + col.name); }
        private void OnTriggerExit(Collider col) { log.Add("TriggerExit " + col.name); }
        private void OnCollisionEnter(Collision col) { log.Add("CollisionEnter " + col.collider.name); collisions.Add(col); }
        private void OnOpenFinished() { log.Add("OpenFinished"); }
    }

    /// <summary>The engine stand-in's physics rules the game rests on: resting, ground probes, pickups, bumps, clip events.</summary>
    [Collection("Host")]
    public class PhysicsTests
    {
        public PhysicsTests()
        {
            Host.Reset();
        }

        private static BoxCollider Box(string name, Vector3 position, Vector3 size, bool body)
        {
            GameObject go = new GameObject(name);
            go.transform.position = position;
            if (body)
            {
                go.AddComponent<Rigidbody>();
            }
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            return box;
        }

        private static BoxCollider Ground()
        {
            BoxCollider ground = Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100), false);
            ground.tag = "Ground";
            return ground;
        }

        [Fact]
        public void FallingCarRestsOnGroundAndItsGroundTriggerFires()
        {
            Ground();
            BoxCollider car = Box("Car", new Vector3(0, 3, 0), new Vector3(2, 1, 4), true);
            MessageProbe carProbe = car.gameObject.AddComponent<MessageProbe>();
            GameObject point = new GameObject("TriggerPoint");
            point.transform.SetParent(car.transform, false);
            BoxCollider trigger = point.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.center = new Vector3(0, -0.5f, 0);
            trigger.size = new Vector3(1, 0.2f, 1);
            MessageProbe pointProbe = point.AddComponent<MessageProbe>();
            Rigidbody body = car.attachedRigidbody;

            Host.Run(2f);

            Assert.Equal(0.5f, body.position.y, 3);
            Assert.True(body.IsSleeping());
            Assert.Equal(new[] { "TriggerEnter Ground" }, pointProbe.log);
            // The car's object hears its own collider touch the ground and, through the Rigidbody, its child trigger.
            Assert.Contains("CollisionEnter Ground", carProbe.log);
            Assert.Contains("TriggerEnter Ground", carProbe.log);
            Assert.Contains(Physics.RaycastAll(body.position + Vector3.up, Vector3.down, 100f), h => h.collider.CompareTag("Ground"));

            body.AddRelativeForce(Vector3.forward * 60f);
            Host.Step();
            Assert.False(body.IsSleeping());

            body.position = new Vector3(80, 0.5f, 0);
            Host.Run(0.5f);
            Assert.True(body.position.y < 0f);
            Assert.Contains("TriggerExit Ground", pointProbe.log);
        }

        [Fact]
        public void DrivingThroughAPickupTriggersItOnceAndLeavingEndsIt()
        {
            Ground();
            BoxCollider car = Box("Car", new Vector3(0, 0.5f, 0), Vector3.one, true);
            BoxCollider item = Box("Item", new Vector3(5, 0.5f, 0), Vector3.one, false);
            item.isTrigger = true;
            MessageProbe itemProbe = item.gameObject.AddComponent<MessageProbe>();
            car.attachedRigidbody.velocity = new Vector3(20, 0, 0);

            Host.Run(1f);

            Assert.Equal(new[] { "TriggerEnter Car", "TriggerExit Car" }, itemProbe.log);
        }

        [Fact]
        public void BumpingCarsBothGetOneCollisionWithOppositeRelativeVelocity()
        {
            Ground();
            BoxCollider a = Box("A", new Vector3(0, 0.5f, 0), Vector3.one, true);
            BoxCollider b = Box("B", new Vector3(3, 0.5f, 0), Vector3.one, true);
            MessageProbe probeA = a.gameObject.AddComponent<MessageProbe>();
            MessageProbe probeB = b.gameObject.AddComponent<MessageProbe>();
            Host.Run(0.2f);
            a.attachedRigidbody.velocity = new Vector3(10, 0, 0);

            Host.Run(0.5f);

            Assert.Single(probeA.collisions, c => c.collider == b);
            Collision toB = Assert.Single(probeB.collisions, c => c.collider == a);
            Collision toA = probeA.collisions.Find(c => c.collider == b);
            Assert.True(toA.relativeVelocity.x < -3f && toB.relativeVelocity.x > 3f);
            Assert.InRange(toA.contacts[0].point.x, 0.5f, 3.5f);
        }

        [Fact]
        public void OverlapSphereFindsBoxesOnTheMaskedLayersOnly()
        {
            BoxCollider near = Box("Near", new Vector3(2, 0, 0), Vector3.one, false);
            Box("Far", new Vector3(9, 0, 0), Vector3.one, false);
            near.gameObject.layer = 8;

            Assert.Equal(new Collider[] { near }, Physics.OverlapSphere(Vector3.zero, 1.6f));
            Assert.Empty(Physics.OverlapSphere(Vector3.zero, 1.6f, 1 << 9));
            Assert.Single(Physics.OverlapSphere(Vector3.zero, 1.6f, 1 << 8));
        }

        [Fact]
        public void ClipEndSendsItsEventAfterOneSecond()
        {
            GameObject box = new GameObject("GoldBox");
            MessageProbe probe = box.AddComponent<MessageProbe>();
            Animator animator = box.AddComponent<Animator>();
            animator.clipEvents = new[] { "open:OnOpenFinished" };
            animator.Play("create");
            Host.Run(1.1f);
            animator.Play("open");
            Host.Run(0.9f);
            Assert.Empty(probe.log);

            Host.Run(0.2f);

            Assert.Equal(new[] { "OpenFinished" }, probe.log);
        }
    }
}
