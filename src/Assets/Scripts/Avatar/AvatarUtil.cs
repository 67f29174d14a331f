using UnityEngine;

public static class AvatarUtil
{
	// Depth first, the root included; null if none.
	public static Transform FindObjectByName(Transform root, string strName)
	{
		if (root.name == strName)
			return root;
		for (int i = 0; i < root.GetChildCount(); i++)
		{
			Transform found = FindObjectByName(root.GetChild(i), strName);
			if (found != null)
				return found;
		}
		return null;
	}

	// A render-to-rect camera view; the stand-in draws no 3D, so it shows the camera's name.
	public static void DrawCamera(Rect rect, Camera cam)
	{
		GUI.Label(rect, "camera " + cam.name);
	}

	public static string GetIconName(IconElement icon)
	{
		return icon.m_strIconName;
	}

	public static Texture GetIconTexture(IconElement icon)
	{
		return AssetLoader.Load("Icons/" + GetIconName(icon) + ".png", typeof(Texture)) as Texture;
	}
}
