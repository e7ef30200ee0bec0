// A stand-in for the Unity engine: time, input, prefs, resources, sprites, sound and the camera.
// Nothing is drawn or heard; time is simulated by Engine.Frame, never read from a clock.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public static class Input
	{
		public static bool GetKeyDown(string name) { return Engine.keys.Contains(name); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public static class Application
	{
		/// <summary>The folder of the running program.</summary>
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
	}

	/// <summary>Sprites are the .png files under dataPath/Resources, each named by its file.</summary>
	public static class Resources
	{
		static string Folder(string path) { return Path.Combine(Application.dataPath, "Resources", path); }

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Folder(path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir, "*.png").OrderBy(f => f).Select(f => (T)(Object)new Sprite(Path.GetFileNameWithoutExtension(f))).ToArray();
		}

		public static T Load<T>(string path) where T : Object
		{
			return File.Exists(Folder(path) + ".png") ? (T)(Object)new Sprite(Path.GetFileName(path)) : null;
		}
	}

	public class Sprite : Object
	{
		internal Sprite(string name) { this.name = name; }
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool enabled = true;
	}

	/// <summary>Keeps its parameters; no clip is played, so the state length is a field.</summary>
	public class Animator : Behaviour
	{
		public float stateLength = 0.5f;
		Dictionary<string, object> values;

		void Set(string name, object value) { (values = values ?? new Dictionary<string, object>())[name] = value; }
		public void SetFloat(string name, float value) { Set(name, value); }
		public void SetBool(string name, bool value) { Set(name, value); }
		public void SetInteger(string name, int value) { Set(name, value); }
		public void SetTrigger(string name) { Set(name, true); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { length = stateLength }; }
	}

	public struct AnimatorStateInfo
	{
		public float length;
	}

	public class AudioClip : Object { }

	/// <summary>Nothing is heard: the volume is kept, Play and PlayOneShot do nothing.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public void Play() { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
	}

	/// <summary>Render draws nothing.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float aspect = 16f / 9;
		public RenderTexture targetTexture;

		public static Camera main { get { return Engine.All<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }
		public void Render() { }
	}

	public class RenderTexture : Object
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { }
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object
	{
		readonly int width, height;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY) { }

		/// <summary>A valid PNG of the texture's size, all black.</summary>
		public byte[] EncodeToPNG()
		{
			var header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8;
			header[9] = 2;
			var data = new MemoryStream();
			using (var z = new ZLibStream(data, CompressionLevel.Optimal, true))
				z.Write(new byte[height * (1 + width * 3)]);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", data.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			var number = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
			png.Write(number);
			png.Write(body);
			uint crc = 0xffffffff;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
			png.Write(number);
		}
	}
}
