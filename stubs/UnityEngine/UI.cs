// A stand-in for the Unity engine: the UI components the scripts set. Nothing is drawn.
namespace UnityEngine.UI
{
	public class Button : Behaviour { }

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Shadow : Behaviour { }
}
