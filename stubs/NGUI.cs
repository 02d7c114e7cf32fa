// Stand-in for the NGUI user interface kit, which cannot run here: only the widgets and the
// members that the project calls.
using UnityEngine;

public class UI2DSprite : MonoBehaviour
{
		public Color color = Color.white;
		public Sprite sprite2D;

		public float alpha {
				get { return color.a; }
				set { color.a = value; }
		}
}

public class UILabel : MonoBehaviour
{
		public string text;
}

public class UIGrid : MonoBehaviour
{
}

public class UIButton : MonoBehaviour
{
		public GameObject tweenTarget;
}

public static class NGUITools
{
		/// <summary>
		/// An instance of the prefab as the last child of parent.
		/// </summary>
		public static GameObject AddChild (GameObject parent, GameObject prefab)
		{
				GameObject child = Object.Instantiate (prefab);
				child.transform.parent = parent.transform;
				return child;
		}
}
