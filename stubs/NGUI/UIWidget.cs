// Stands in for the NGUI library: the widgets (UIWidget, UILabel, UISprite, UISpriteAnimation) and their assets (UIAtlas, UIFont).
using UnityEngine;

/// <summary>The base of everything drawn: colour, alpha, pivot and material. Nothing is drawn; the values are kept.</summary>
public class UIWidget : MonoBehaviour
{
	/// <summary>The point of the widget that its position stands for.</summary>
	public enum Pivot
	{
		Left,
		Center,
	}

	[SerializeField] Color m_Color = Color.white;
	[SerializeField] Pivot m_Pivot = Pivot.Center;
	Material m_Material;

	public Color color { get { return m_Color; } set { m_Color = value; } }

	public float alpha
	{
		get { return m_Color.a; }
		set { Color c = m_Color; c.a = value; m_Color = c; }
	}

	public Pivot pivot { get { return m_Pivot; } set { m_Pivot = value; } }

	/// <summary>The material set on the widget; a sprite without one uses its atlas's.</summary>
	public virtual Material material { get { return m_Material; } set { m_Material = value; } }

	/// <summary>The panel the widget belongs to: the first UIPanel on it or above it.</summary>
	public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }

	/// <summary>Sizes the widget to its pixels. Without pixel data the size stays as it is.</summary>
	public virtual void MakePixelPerfect() { }
}

/// <summary>A text widget.</summary>
public class UILabel : UIWidget
{
	[SerializeField] string m_Text = "";
	[SerializeField] bool m_ShrinkToFit;
	[SerializeField] int m_LineWidth;

	public string text { get { return m_Text; } set { m_Text = value; } }
	public bool shrinkToFit { get { return m_ShrinkToFit; } set { m_ShrinkToFit = value; } }
	public int lineWidth { get { return m_LineWidth; } set { m_LineWidth = value; } }

	/// <summary>
	/// The printed size in units of the font size (the label's scale): the longest line's length in
	/// characters by the number of lines, as each character takes about one font size.
	/// </summary>
	public Vector2 relativeSize
	{
		get
		{
			if (string.IsNullOrEmpty(m_Text)) return Vector2.zero;
			string[] lines = m_Text.Split('\n');
			int longest = 0;
			foreach (string line in lines) if (line.Length > longest) longest = line.Length;
			return new Vector2(longest, lines.Length);
		}
	}
}

/// <summary>A widget that shows one sprite of an atlas.</summary>
public class UISprite : UIWidget
{
	[SerializeField] UIAtlas m_Atlas;
	[SerializeField] string m_SpriteName = "";
	[SerializeField] float m_FillAmount = 1f;
	[SerializeField] Vector3 m_Bend;

	/// <summary>
	/// The atlas. A sprite of a placeholder prefab comes without one, so it gets the blank
	/// placeholder atlas, as the prefab's sprite would have carried an atlas.
	/// </summary>
	public UIAtlas atlas
	{
		get
		{
			if (m_Atlas == null) m_Atlas = (UIAtlas)Resources.Load("UIAtlas", typeof(UIAtlas));
			return m_Atlas;
		}
		set { m_Atlas = value; }
	}
	public string spriteName { get { return m_SpriteName; } set { m_SpriteName = value; } }
	public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

	/// <summary>How far the sprite's drawing is bent (a shader parameter of this project's NGUI); only kept.</summary>
	public Vector3 Bend { get { return m_Bend; } set { m_Bend = value; } }

	public override Material material
	{
		get
		{
			Material m = base.material;
			if (m == null && atlas != null) m = atlas.spriteMaterial;
			return m;
		}
		set { base.material = value; }
	}

	/// <summary>The atlas's entry for the sprite name, or null.</summary>
	public UIAtlas.Sprite GetAtlasSprite()
	{
		return atlas == null ? null : atlas.GetSprite(m_SpriteName);
	}
}

/// <summary>
/// Plays the atlas's sprites whose names start with namePrefix on the sprite of its object. The
/// atlases' images are not loaded, so no sprite list is known: an animation has no frames and
/// leaves the sprite as it is; the settings are kept.
/// </summary>
public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] int m_FramesPerSecond = 30;
	[SerializeField] string m_NamePrefix = "";
	[SerializeField] bool m_Loop = true;

	/// <summary>How many frames the animation has (none: see the class).</summary>
	public int frames { get { return 0; } }
	public int framesPerSecond { get { return m_FramesPerSecond; } set { m_FramesPerSecond = value; } }
	public string namePrefix { get { return m_NamePrefix; } set { m_NamePrefix = value; } }
	public bool loop { get { return m_Loop; } set { m_Loop = value; } }

	/// <summary>Keeps only the frames from <paramref name="first"/> to <paramref name="last"/> (0-based); with no frames, nothing changes.</summary>
	public void Cut(int first, int last) { }
}

/// <summary>
/// A sprite atlas. Its images are not loaded, so, as a placeholder for the atlas the game asked
/// for, it answers a sprite for any name.
/// </summary>
public class UIAtlas : MonoBehaviour
{
	/// <summary>One entry of the atlas.</summary>
	public class Sprite
	{
		public string name;
		/// <summary>The sprite's rectangle in the atlas (empty: the atlas's image is not loaded).</summary>
		public Rect outer;
	}

	Material m_Material;
	UIAtlas m_Replacement;

	/// <summary>The atlas's material (a blank one made on first use, as the image is not loaded).</summary>
	public Material spriteMaterial
	{
		get
		{
			if (m_Replacement != null) return m_Replacement.spriteMaterial;
			if (m_Material == null) m_Material = new Material(Shader.Find("Unlit/Transparent")) { name = name };
			return m_Material;
		}
	}

	/// <summary>Another atlas that this one forwards to (the game swaps atlases by region this way).</summary>
	public UIAtlas replacement
	{
		get { return m_Replacement; }
		set { m_Replacement = value == this ? null : value; }
	}

	/// <summary>The sprite of that name; a placeholder atlas answers one for any name.</summary>
	public Sprite GetSprite(string name)
	{
		if (m_Replacement != null) return m_Replacement.GetSprite(name);
		return string.IsNullOrEmpty(name) ? null : new Sprite { name = name };
	}
}

/// <summary>A bitmap font; only its replacement (the game switches fonts by region) is kept.</summary>
public class UIFont : MonoBehaviour
{
	UIFont m_Replacement;

	public UIFont replacement
	{
		get { return m_Replacement; }
		set { m_Replacement = value == this ? null : value; }
	}
}
