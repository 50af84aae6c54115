// Stand-in for Unity's art, sound, physics and device types. They keep their values and draw, play
// and touch nothing: textures are blank, sounds silent, particles still, Android's Java plugins inert.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { RGB24, RGBA32, ARGB32 }

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		private Color[] pixels;
		private byte[] encoded = new byte[0];

		public Texture2D(int aWidth, int aHeight)
		{
			width = aWidth;
			height = aHeight;
			pixels = new Color[aWidth * aHeight];
		}

		public Texture2D(int aWidth, int aHeight, TextureFormat aFormat, bool aMipmap) : this(aWidth, aHeight) { }

		// the image is not decoded here: the texture keeps its size and the bytes
		public bool LoadImage(byte[] aData)
		{
			encoded = aData ?? new byte[0];
			return true;
		}

		public byte[] EncodeToPNG() { return encoded; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] aPixels) { pixels = (Color[])aPixels.Clone(); }
		public void Apply() { }
	}

	public class Shader : Object
	{
		public static Shader Find(string aName) { Shader shader = new Shader(); shader.name = aName; return shader; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;

		public Material(string aName) { name = aName; }
		public Material(Shader aShader) { shader = aShader; }
		public Material(Material aSource) { name = aSource.name; shader = aSource.shader; mainTexture = aSource.mainTexture; color = aSource.color; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string aName) { name = aName; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool mute;
		public bool loop;
		public bool playOnAwake;
		public bool isPlaying;
		// the clips played, newest last, for whoever checks what was heard
		public List<string> played = new List<string>();

		public void Play() { isPlaying = clip != null; if (clip != null && !mute) played.Add(clip.name); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip aClip) { if (aClip != null && !mute) played.Add(aClip.name); }
		public void PlayOneShot(AudioClip aClip, float aVolume) { PlayOneShot(aClip); }
	}

	public class Renderer : Component
	{
		public Material material = new Material("Default");
		public bool enabled = true;
	}

	public class TrailRenderer : Renderer { }

	public class ParticleRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public float startSize = 1f;
		public bool isPlaying;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	public class Camera : Behaviour
	{
		// the screen point, in the world plane z = 0, looking into the scene
		public Ray ScreenPointToRay(Vector3 aPoint)
		{
			return new Ray(new Vector3(aPoint.x - Screen.width / 2f, aPoint.y - Screen.height / 2f, 0f), Vector3.forward);
		}
	}

	// the game is an Android build: its Java plugins are not here, so a call is only noted
	public class AndroidJavaObject : IDisposable
	{
		public static List<string> calls = new List<string>();
		private string className;

		public AndroidJavaObject(string aClassName, params object[] aArgs) { className = aClassName; }

		public void Call(string aMethod, params object[] aArgs) { calls.Add(className + "." + aMethod); }
		public T Call<T>(string aMethod, params object[] aArgs) { Call(aMethod, aArgs); return default(T); }
		public void CallStatic(string aMethod, params object[] aArgs) { Call(aMethod, aArgs); }
		public T CallStatic<T>(string aMethod, params object[] aArgs) { Call(aMethod, aArgs); return default(T); }
		public T GetStatic<T>(string aField) { return default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string aClassName) : base(aClassName) { }
	}
}
