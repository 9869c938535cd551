/*
 * Engine stand-in: the UI components the scripts use (namespace UnityEngine.UI), and the two
 * namespaces the scripts import without using a member of them.
 */
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		[SerializeField] Color m_color = Color.white;

		public Color color { get { return m_color; } set { m_color = value; } }
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite m_sprite;

		public Sprite sprite { get { return m_sprite; } set { m_sprite = value; } }

		/// <summary>Sprites are blank, so there is no size to take.</summary>
		public void SetNativeSize() { }
	}

	public class Text : Graphic
	{
		[SerializeField] string m_text = "";
		[SerializeField] int m_fontSize = 14;

		public string text { get { return m_text; } set { m_text = value ?? ""; } }
		public int fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
	}

	public class Selectable : Behaviour
	{
		public Image image => GetComponent<Image>();
	}

	public class Button : Selectable { }

	public class InputField : Selectable
	{
		[SerializeField] string m_text = "";

		public string text { get { return m_text; } set { m_text = value ?? ""; } }
	}

	public class CanvasScaler : Behaviour
	{
		[SerializeField] Vector2 m_referenceResolution = new Vector2(800, 600);

		public Vector2 referenceResolution { get { return m_referenceResolution; } set { m_referenceResolution = value; } }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
