using UnityEngine;
using System.IO;		// for Directory

// A utility class for capturing shots of the game play
// This will save the screenshots in the device

public class Screenshot : MonoBehaviour
{
	// You can change these here to speed it up if you don't want to fiddle
	// in inspector
	public bool capture;
	public bool screenGrab; // Whether to take a screengrab
	public string folder = "ScreenshotFolder";
	public int frameRate = 60;
	public int overSize = 1;	// Scaler of higher resolution shots

	private bool m_hideUI = true;	// Hide all UI elements
	
	// Slow down time scale effect when taking a shot
	private bool slowMo;
	private float timeScaleMin = 0.01f;
	private float timeScaleSpeed = 0.2f;
	
	// The folder the shots are actually saved to
	private string realFolder = "";
	
	// Needed to eliminate conflicts with incrementing
	private bool firstFrame = true;
	
	// Handle capture, screen grab and slow motion keys
	void LateUpdate()
	{
		if (Input.GetKeyDown(KeyCode.S))
		{
			capture = !capture;
			Debug.Log(capture ? "Capturing started" : "Capturing finished");
		}
		
		if (Input.GetKeyDown(KeyCode.G))
		{
			screenGrab = true;
			Debug.Log("Taking Screen Grab");
		}

		if (Input.GetKeyDown(KeyCode.X))
		{
			slowMo = !slowMo;
		}
		
		if (capture || screenGrab)
		{
			if (firstFrame)
			{
				Debug.Log("First Frame");
				folder = "Captures/" + folder;
				realFolder = folder;
				
				// Increment until we get a folder name that hasn't been used
				int incrementor = 1;
				while (System.IO.Directory.Exists(realFolder))
				{
					realFolder = folder + incrementor;
					incrementor++;
				}
				
				System.IO.Directory.CreateDirectory(realFolder);
				firstFrame = false;
			}
			
			if (Time.captureFramerate != frameRate)
			{
				Time.captureFramerate = frameRate;
			}
			
			// File name for the current frame
			string filename = string.Format("{0}/{1:D04} shot.png", realFolder, Time.frameCount);
			
			Application.CaptureScreenshot(filename, overSize);
			screenGrab = false;
		}
		else
		{
			if (Time.captureFramerate != 0)
			{
				Time.captureFramerate = 0;
			}
		}
		
		// Time slow down effect if enabled
		if (slowMo)
		{
			Time.timeScale = Mathf.SmoothStep(Time.timeScale, timeScaleMin, Time.unscaledDeltaTime / timeScaleSpeed);
			
			if (Time.timeScale <= timeScaleMin + 0.001f)
			{
				slowMo = false;
			}
		}
		else
		{
			Time.timeScale = Mathf.SmoothStep(Time.timeScale, 1, Time.unscaledDeltaTime / timeScaleSpeed);
		}
	}
}
