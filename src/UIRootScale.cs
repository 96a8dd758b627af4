using UnityEngine;

[ExecuteInEditMode]
public class UIRootScale : MonoBehaviour
{
	private UIRoot uiRoot_     = null;		//UIRoot component
	public	int    manualWidth  = 1280;		//default screen manual width
	public	int    manualHeight = 720;		//default screen manual height

	public float ratio
	{
		get
		{
			// No UIRoot yet gives a neutral scale of 1.
			if (!uiRoot_)
				return 1;
			else
				return (float)Screen.height / uiRoot_.manualHeight;
		}
	}

	// Use this for initialization
	void Awake()
	{
		uiRoot_ = this.GetComponent<UIRoot>();
	}

	// Update is called once per frame
	void Update()
	{
		if (!uiRoot_ || manualWidth <= 0 || manualHeight <= 0)
			return;

		int height = manualHeight;
		// hw above 1 means the screen is narrower than 1280x720, e.g. 1280x1024 gives about 1.42, so
		// height grows to 1024 to keep the full width visible.
		float hw = (float)(Screen.height * manualWidth) / (float)(Screen.width * manualHeight);
		if (hw > 1.0f)
		{
			height = (int)(height * hw);
		}
		
		if (uiRoot_.scalingStyle != UIRoot.Scaling.FixedSize)
			uiRoot_.scalingStyle = UIRoot.Scaling.FixedSize;
		
		if (uiRoot_.manualHeight != height)
			uiRoot_.manualHeight = height;

		// Clamp limits wide open so FixedSize keeps exactly the computed manualHeight.
		if (uiRoot_.minimumHeight > 1)
			uiRoot_.minimumHeight = 1;

		if (uiRoot_.maximumHeight < int.MaxValue)
			uiRoot_.maximumHeight = int.MaxValue;
	}
}
