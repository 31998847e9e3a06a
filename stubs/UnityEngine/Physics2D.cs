// Stand-in for Unity's 2D physics: bodies fall under gravity, box colliders meet, and each new
// contact sends OnCollisionEnter2D to both objects; a body rests while it touches something.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public float gravityScale = 1;
		public Vector2 velocity;
	}

	public class Collider2D : Component
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1, 1);

		internal bool Overlaps (BoxCollider2D other)
		{
			Vector3 a = transform.position, b = other.transform.position;
			// Only position and size count here, unlike Unity, whose box collider also follows
			// rotation, scale and offset.
			return System.Math.Abs (a.x - b.x) * 2 < size.x + other.size.x && System.Math.Abs (a.y - b.y) * 2 < size.y + other.size.y;
		}
	}

	public class Collision2D
	{
		public Collider2D collider;

		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics2D
	{
		internal static readonly HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)> ();

		internal static void Step (float dt)
		{
			List<Component> active = Engine.ActiveComponents ();
			List<BoxCollider2D> colliders = active.OfType<BoxCollider2D> ().ToList ();
			foreach (Rigidbody2D body in active.OfType<Rigidbody2D> ()) {
				if (contacts.Any (c => c.Item1.gameObject == body.gameObject || c.Item2.gameObject == body.gameObject)) {
					body.velocity = new Vector2 (0, 0);
					continue;
				}
				body.velocity.y -= 9.81f * body.gravityScale * dt;
				body.transform.position += (Vector3)body.velocity * dt;
			}
			contacts.RemoveWhere (c => !colliders.Contains (c.Item1) || !colliders.Contains (c.Item2) || !c.Item1.Overlaps (c.Item2));
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					BoxCollider2D a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject || contacts.Contains ((a, b)) || !a.Overlaps (b)
						|| (a.GetComponent<Rigidbody2D> () == null && b.GetComponent<Rigidbody2D> () == null)) {
						continue;
					}
					contacts.Add ((a, b));
					Touch (a, b);
					Touch (b, a);
				}
			}
		}

		static void Touch (BoxCollider2D self, BoxCollider2D other)
		{
			Rigidbody2D body = self.GetComponent<Rigidbody2D> ();
			if (body != null) {
				body.velocity = new Vector2 (0, 0);
			}
			foreach (MonoBehaviour b in Engine.Behaviours (self.gameObject)) {
				if (!self.destroyed && self.gameObject.activeInHierarchy) {
					Engine.Call (b, "OnCollisionEnter2D", new Collision2D { collider = other });
				}
			}
		}
	}
}
