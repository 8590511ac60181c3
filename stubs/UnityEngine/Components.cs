// Stand-in for Unity's UnityEngine (3.x API): the built-in components. They hold what the scripts set; nothing is
// drawn, simulated or heard. Trigger, collision and joint-break messages are sent by the host, as physics would.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	// an orthographic camera looking along +z
	public class Camera : Behaviour {
		public float orthographicSize = 5;

		/// <summary>
		/// This returns the first enabled camera of any tag, where Unity's Camera.main returns the
		/// first enabled camera tagged "MainCamera".
		/// </summary>
		public static Camera main { get { return Host.Find<Camera>(c => c.enabled); } }
		public static Camera mainCamera { get { return main; } }

		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 p) {
			Vector3 o = transform.position;
			o.x += (p.x - Screen.width * 0.5f) * UnitsPerPixel;
			o.y += (p.y - Screen.height * 0.5f) * UnitsPerPixel;
			return new Ray(o, Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 d = p - transform.position;
			return new Vector3(d.x / UnitsPerPixel + Screen.width * 0.5f, d.y / UnitsPerPixel + Screen.height * 0.5f, d.z);
		}
	}

	// a box of the size the scene sets, around its transform's position
	public class Collider : Component {
		public Vector3 size = Vector3.one;

		public Bounds bounds { get { return new Bounds(transform.position, size); } }

		public bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			hit = new RaycastHit();
			float near = 0, far = distance;
			Bounds b = bounds;
			for (int i = 0; i < 3; i++) {
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-6f) {
					if (o < b.min[i] || o > b.max[i]) return false;
					continue;
				}
				float t1 = (b.min[i] - o) / d, t2 = (b.max[i] - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return false;
			}
			hit.distance = near;
			hit.point = ray.origin + ray.direction * near;
			return true;
		}
	}

	public class Collision {
		public Collider collider;
		public Vector3 impactForceSum;
		public ContactPoint[] contacts = new ContactPoint[0];
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag, angularDrag = 0.05f, maxAngularVelocity = 7;
		public bool isKinematic, useGravity = true;
		public CollisionDetectionMode collisionDetectionMode;

		// the velocity changes by force over mass for the frame
		public void AddForce(Vector3 force) { velocity += force / mass * Time.deltaTime; }
		public void AddRelativeTorque(float x, float y, float z) { angularVelocity += transform.rotation * new Vector3(x, y, z) / mass * Time.deltaTime; }
		public void SetMaxAngularVelocity(float v) { maxAngularVelocity = v; }
	}

	public class Joint : Component {
		public Rigidbody connectedBody;
		public float breakForce = float.PositiveInfinity;
	}

	public class FixedJoint : Joint {}

	public class ConfigurableJoint : Joint {
		public Vector3 targetPosition, targetAngularVelocity;
		public JointDrive yDrive, angularXDrive;
		public bool configuredInWorldSpace;
		public ConfigurableJointMotion xMotion, yMotion, zMotion, angularXMotion, angularYMotion, angularZMotion;
	}

	public class Material : Object {
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() {}
		public Material(Material source) { colors = new Dictionary<string, Color>(source.colors); }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetColor(string propertyName, Color c) { colors[propertyName] = c; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material ownMaterial;

		public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } set { ownMaterial = value; } }

		// a copy gets its own material
		internal override Component Clone() {
			Renderer r = (Renderer)base.Clone();
			r.ownMaterial = new Material(material);
			return r;
		}
	}

	public class LineRenderer : Renderer {
		public Vector3[] positions = new Vector3[0];
		public float startWidth, endWidth;

		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class ParticleEmitter : Component {
		public bool emit = true;
		public float minEmission, maxEmission;
		public Vector3 localVelocity;
		public int particleCount;

		public void Emit() { particleCount += (int)Math.Round(Random.Range(minEmission, maxEmission)); }
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, playOnAwake = true;
		public AudioRolloffMode rolloffMode;

		public bool isPlaying { get; private set; }

		/// <summary>
		/// Here isPlaying turns true on any clip and nothing in this class sets it back, whereas in
		/// Unity it becomes false again once a clip that doesn't loop has finished.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
	}
}
