// Stand-in for NGUI: the label text and the root's scaling settings that the scripts set.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}

public class UIRoot : MonoBehaviour {
	public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720, minimumHeight = 320, maximumHeight = 1536;
}
