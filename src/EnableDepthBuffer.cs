/*
 * Makes the attached camera render a depth texture, in edit mode as well. It switches the mode
 * only when it is None, so any other mode already set is left alone.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class EnableDepthBuffer : MonoBehaviour
{
    private Camera m_camera;

    private void Update()
    {
        // The camera is looked up lazily, because Update also runs in the editor.
        if (m_camera == null)
        {
            m_camera = GetComponent<Camera>();
        }

        if (m_camera.depthTextureMode == DepthTextureMode.None)
        {
            m_camera.depthTextureMode = DepthTextureMode.Depth;
        }
    }
}
