/*
 * Copies what the main camera has rendered into a temporary texture after all rendering and
 * exposes it to shaders as _CommandGrabTexture. Each camera gets one buffer, kept in m_Cameras so
 * it is added only once and removed on enable, disable or deactivation.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CommandBufferWave : MonoBehaviour
{
	Camera m_Cam;
	Dictionary<Camera, CommandBuffer> m_Cameras = new Dictionary<Camera, CommandBuffer>();

	void Cleanup()
	{
		foreach (var cam in m_Cameras)
		{
		    // Skips cameras destroyed since their buffer was added.
		    if (cam.Key)
		    {
		        cam.Key.RemoveCommandBuffer(CameraEvent.AfterEverything, cam.Value);
                
		    }
		}
		m_Cameras.Clear();
	}

	public void OnEnable()
	{
		Cleanup();
	}

	public void OnDisable()
	{
		Cleanup();
	}

    public void OnWillRenderObject()
	{

		var act = gameObject.activeInHierarchy && enabled;
		if (!act)
		{
			Cleanup();
			return;
		}

        Camera cam = Camera.main;
		if (!cam)
		{
			return;
		}

		CommandBuffer buf = null;
		if (m_Cameras.ContainsKey(cam))
		{
			return;
		}

		buf = new CommandBuffer();
		buf.name = "Grab screen";
		m_Cameras[cam] = buf;

		int screenCopyID = Shader.PropertyToID("_ScreenCopyTexture");
		// Width and height of -1 take the camera's pixel size.
		buf.GetTemporaryRT(screenCopyID, -1, -1, 0, FilterMode.Trilinear);
		buf.Blit(BuiltinRenderTextureType.CurrentActive, screenCopyID);
		buf.SetGlobalTexture("_CommandGrabTexture", screenCopyID);

		cam.AddCommandBuffer(CameraEvent.AfterEverything, buf);
	}
}
