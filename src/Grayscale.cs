using System;
using UnityEngine;

/// <summary>
/// Scene singleton; the last instance to wake becomes Instance.
/// </summary>
[Serializable]
public sealed class Grayscale : MonoBehaviour 
{
	public SleekRender.SleekRenderSettings NormalProfile = default;
	private static Grayscale _instance;

	public static Grayscale Instance
    {
        get { return _instance; }
    }

	bool onChange = false;
	float targetAlpha;

	void Awake ()
	{
		_instance = this;
		// Start with colorize alpha at zero, so the colour overlay is off.
		NormalProfile.colorize.a = 0;
    }

    void Update()
    {
		if(onChange)
		{
			// Each step is rounded toward the target, so it moves at least one unit at any frame
			// rate; the threshold checks below snap it.
			float next = Mathf.Lerp(NormalProfile.colorize.a,targetAlpha,5*Time.deltaTime);
			NormalProfile.colorize.a = (byte)(targetAlpha >= 255 ? Mathf.Ceil(next) : next);
			// Rising to 255 ends at 90 percent of the target; falling to 0 ends once alpha is 0.
			if (targetAlpha >=255)
			{
				if (NormalProfile.colorize.a >= targetAlpha*.9f)
				{
					onChange =false;
					NormalProfile.colorize.a = (byte)targetAlpha;
				}
			}
			else
			{
				if (NormalProfile.colorize.a <= targetAlpha*.1f)
				{
					onChange =false;
					NormalProfile.colorize.a = (byte)targetAlpha;
				}
			}
		}
    }

	/// <summary>
	/// true fades alpha to 0, false fades it to 255; the change then runs over several frames in
	/// Update.
	/// </summary>
	public void SetGrayScale(bool turnOn)
	{
		if (turnOn)
		{
			targetAlpha = 0;
		}
		else
		{
			targetAlpha = 255;
		}
		onChange = true;
	}
}
