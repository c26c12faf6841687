/*
 * Moves the camera each frame toward a point derived from the player's position and the map's
 * distanceX and distanceY, easing both position and yaw. The base height and the forward limit are
 * set once in Init from the screen aspect ratio, after Start has captured the starting angles. On
 * very tall screens, Init also shifts the listed UI nodes vertically.
 */
using System.Collections.Generic;
using UnityEngine;


public class CameraFollow : MonoBehaviour
{
    private float zRat = -9f;

    private float smooth = 0.2f;

    public List<GameObject> arrSiPeinode = new List<GameObject>();
    private Vector3 initPos;
    private Vector3 initCameraAngles;
    private float cameraRY;
    private float zMin;
    private float offsetSize;
    public float offsetRate;

    void Start()
    {
        initCameraAngles = transform.localEulerAngles;
        Init();
    }

    void LateUpdate()
    {
        if (!App.GameManager.player)
        {
            return;
        }

        float scaleRatX = App.BaseScene.mapData.distanceX;
        float scaleRatY = App.BaseScene.mapData.distanceY;
        Transform t = App.GameManager.player.transform;
        Vector3 targetPos = Vector3.zero;
        Vector3 targetAngle = initCameraAngles;
        float scaleZRat;
        // The player's z drives the camera's z more strongly ahead of the origin (distanceY/20)
        // than behind it (distanceY/50).
        if (t.position.z > 0)
        {
            scaleZRat = scaleRatY / 20f;
        }
        else
        {
            scaleZRat = scaleRatY / 50f;
        }

        float zMin_ = zMin * scaleRatY / 30;
        //前后左右距离
        targetPos.x = t.position.x * scaleRatX / 35;
        // Mathf.Min caps how far forward the camera may travel, at zMin scaled by distanceY/30.
        targetPos.z = Mathf.Min(zRat + t.position.z * scaleZRat, zMin_);
        targetPos.y = initPos.y;
        // A fixed Slerp factor of 0.2 each LateUpdate eases toward the target, so follow speed
        // depends on the frame rate.
        transform.position = Vector3.Slerp(transform.position, targetPos, smooth);

        cameraRY = Mathf.Lerp(cameraRY, -transform.position.x, smooth);
        targetAngle.y = cameraRY;
        transform.localEulerAngles = targetAngle;
    }

    private void Init()
    {
        float scrwidth = Screen.width;
        float srchight = Screen.height;
        float cR = -29.881596f;
        // Height is 18 at a width/height ratio of 0.5622 and rises as screens get narrower. For
        // example, 1080x2340 gives 18 + 29.88*0.1007, about 21.0, and zMin comes out near -9.0.
        initPos = new Vector3(transform.position.x, 18 + cR * (scrwidth / srchight - 0.5622189f), transform.position.z);
        zRat = initPos.z;
        float zR = 29.881596f;
        zMin = -6 + zR * (scrwidth / srchight - 0.5622189f);

        // Only screens taller than 1.9 times their width shift the UI nodes.
        if (srchight / scrwidth > 1.9)
        {
            ShiPei();
        }
    }

    public void ShiPei()
    {
        arrSiPeinode.ForEach(uiNode => { SiPeiUiNode(uiNode); });
    }

    private void SiPeiUiNode(GameObject uiNode)
    {
        Vector3 init = uiNode.GetComponent<RectTransform>().localPosition;
        // Scales each node's local y by 1 + offsetSize/offsetRate, moving it relative to its
        // parent's origin.
        init.y *= (1 + offsetSize / offsetRate);
        uiNode.GetComponent<RectTransform>().localPosition = init;
    }
}
