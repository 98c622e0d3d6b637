using UnityEngine;

public class UIFPSCounter : MonoBehaviour
{
    int frameCount = 0;	   // the a frame is counted
	float nextUpdate = 0;  // the next time the fps is calculated
	float fps = 0;		   // the current FPS

    float updateRate = 4f; 	// How often does the FPS update

	void Awake()
    {
		nextUpdate = Time.time;
	}
 
	// Update is called once per frame
	void Update()
    {
        frameCount++;
        // Each sample lasts 1/updateRate seconds. At 4, a sample with 15 frames reads 60. Adding
        // to nextUpdate instead of resetting it keeps the sample times from drifting.
        if (Time.time > nextUpdate)
        {
			nextUpdate += 1f / updateRate;
			fps = frameCount * updateRate;
        	frameCount = 0;
			text.text = fps.ToString("00");
        }
	}

    [SerializeField]
    UILabel text;
}
