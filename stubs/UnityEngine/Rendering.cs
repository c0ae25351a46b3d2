// Stand-in for Unity's rendering components (Camera, Light, renderers, ParticleSystem, QualitySettings): nothing is drawn; they keep what is set on them.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public class Camera : Behaviour
	{
		private float Aspect = -1f;

		public float fieldOfView { get; set; } = 60f;
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public RenderTexture targetTexture { get; set; }

		/// <summary>Width over height: the screen's unless set.</summary>
		public float aspect
		{
			// A targetTexture is not taken into account: the default ratio is always the screen's,
			// whereas Unity uses the size of the camera's render target.
			get { return Aspect > 0f ? Aspect : (float)Screen.width / Screen.height; }
			set { Aspect = value; }
		}

		public void Render()
		{
		}

		/// <summary>Screen pixels (x, y) and distance z in front of the camera to a world point, for a perspective camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			// Always a perspective projection over the whole screen, whereas Unity's version also
			// handles orthographic cameras and works within the camera's pixel rectangle.
			float halfH = position.z * (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180.0);
			float vx = position.x / Screen.width * 2f - 1f;
			float vy = position.y / Screen.height * 2f - 1f;
			Vector3 local = new Vector3(vx * halfH * aspect, vy * halfH, position.z);
			return transform.position + transform.TransformDirection(local);
		}
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public class Renderer : Component
	{
		private Material[] Mats = new Material[0];
		[NonSerialized] private bool MatsOwn;

		public bool enabled { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

		/// <summary>As in Unity, the first read swaps the shared materials for this renderer's own copies.</summary>
		public Material[] materials
		{
			get
			{
				if (!MatsOwn)
				{
					for (int i = 0; i < Mats.Length; i++)
					{
						if (Mats[i] != null)
						{
							Material copy = new Material(Mats[i]);
							copy.name = Mats[i].name + " (Instance)";
							Mats[i] = copy;
						}
					}
					MatsOwn = true;
				}
				return (Material[])Mats.Clone();
			}
			set
			{
				Mats = value == null ? new Material[0] : (Material[])value.Clone();
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform rootBone { get; set; }
	}

	public class LineRenderer : Renderer
	{
		private Vector3[] Positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			Positions[index] = position;
		}
	}

	public enum ParticleSystemShapeType
	{
		Sphere = 0,
		Cone = 4,
		Box = 5
	}

	/// <summary>No particles exist: Play and Stop keep the playing state; a non-looping system is alive for its duration plus lifetime.</summary>
	public class ParticleSystem : Component
	{
		[NonSerialized] private bool Playing;
		[NonSerialized] private float PlayTime;
		private float Duration = 5f;
		private bool Looping;
		private float StartSize = 1f;
		private float StartLifetime = 5f;
		private ParticleSystemShapeType ShapeType = ParticleSystemShapeType.Cone;
		private Vector3 ShapeBox = Vector3.one;
		private float ShapeRadius = 1f;
		private Burst[] Bursts = new Burst[0];

		public MainModule main { get { return new MainModule(this); } }
		public ShapeModule shape { get { return new ShapeModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }

		public void Play()
		{
			Playing = true;
			PlayTime = Time.time;
		}

		public void Stop()
		{
			Playing = false;
		}

		public bool IsAlive()
		{
			// Unlike Unity, Stop ends IsAlive at once; Unity's default Stop only stops emitting,
			// and IsAlive stays true until the particles already emitted have died.
			return Playing && (Looping || Time.time - PlayTime < Duration + StartLifetime);
		}

		public struct MainModule
		{
			private readonly ParticleSystem Ps;

			internal MainModule(ParticleSystem ps)
			{
				Ps = ps;
			}

			public float startSize { get { return Ps.StartSize; } set { Ps.StartSize = value; } }
			public float startLifetimeMultiplier { get { return Ps.StartLifetime; } set { Ps.StartLifetime = value; } }
		}

		public struct ShapeModule
		{
			private readonly ParticleSystem Ps;

			internal ShapeModule(ParticleSystem ps)
			{
				Ps = ps;
			}

			public ParticleSystemShapeType shapeType { get { return Ps.ShapeType; } set { Ps.ShapeType = value; } }
			public Vector3 box { get { return Ps.ShapeBox; } set { Ps.ShapeBox = value; } }
			public float radius { get { return Ps.ShapeRadius; } set { Ps.ShapeRadius = value; } }
		}

		public struct EmissionModule
		{
			private readonly ParticleSystem Ps;

			internal EmissionModule(ParticleSystem ps)
			{
				Ps = ps;
			}

			public int burstCount { get { return Ps.Bursts.Length; } }

			public int GetBursts(Burst[] bursts)
			{
				int n = Math.Min(bursts.Length, Ps.Bursts.Length);
				Array.Copy(Ps.Bursts, bursts, n);
				return n;
			}

			public void SetBursts(Burst[] bursts)
			{
				Ps.Bursts = (Burst[])bursts.Clone();
			}
		}

		public struct Burst
		{
			public short minCount { get; set; }
			public short maxCount { get; set; }
		}
	}

	/// <summary>Keeps the quality level set.</summary>
	public static class QualitySettings
	{
		private static int Level;

		public static int GetQualityLevel()
		{
			return Level;
		}

		public static void SetQualityLevel(int index)
		{
			Level = index;
		}
	}
}
