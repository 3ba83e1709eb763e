/*
 * Drives a chess scene camera among eight configured views. Views live in the zero-based views
 * array, while public camera ids run 1 to 8 and match the CameraNames values. SetCamera marks one
 * view enabled and swaps the board's scale when crossing into or out of views 2 and 3. InitCamera
 * copies a view's pose, projection, zoom and clip planes onto the child Camera. SwitchPlayerView
 * flips to the other side's paired view, either instantly or through the DoMove coroutine, which
 * animates frame by frame and ends in SetActiveCameraId. Update handles pinch zoom, double-tap
 * reset, bounded drag panning and forwarding mouse-down raycast hits.
 */
using UnityEngine;
using System.Collections;
using System;

public class CameraBehaviourScript : MonoBehaviour {

    // MEMBERS

    // zoom speed of fov or orthographicSize of camera
    private float zoomSpeed;

    /// <summary>
    /// The active view's zoom range is divided by this to get zoomSpeed per pixel of pinch change;
    /// a range of 20 to 60 with 70 gives 40 / 70 ≈ 0.571 per pixel.
    /// </summary>
    public float zoomSpeedDivider = 70f;

    /// <summary>
    /// Serializable so the views can be set in the inspector; InitCamera treats zoomMinMax.y as the
    /// starting zoom and Update clamps between x and y, while pan[0] bounds x and pan[1] bounds z,
    /// with the min/max order depending on the view's side.
    /// </summary>
    [Serializable]
    public class ViewProperty
    {
        // is view enabled
        public bool enabled;
        // where camera is located
        public Vector3 position;
        // camera rotation
        public Vector3 rotation;
        // is it a 2d camera?
        public bool orthographic;
        // min and max zoom value
        public Vector2 zoomMinMax;
        // near clip plane
        public float near;
        // far clip plane
        public float far;
        // allowed camera area where we are allowed to move camera
        public Vector2[] pan = new Vector2[2];
    }

    /// <summary>
    /// Cast from ids 1 to 8, so the declaration order must match the views array; odd ids are
    /// White_ entries and the next even id is the paired Black_ entry, which SwitchPlayerView
    /// relies on. No_Name (0) falls into SetCamera's default.
    /// </summary>
    public enum CameraNames
    {
        No_Name,
        White_Camera,
        Black_Camera,
        White_Camera_Ortho,
        Black_Camera_Ortho,
        White_Top_Camera_Perspec,
        Black_Top_Camera_Perspec,
        White_Top_Camera_Ortho,
        Black_Top_Camera_Ortho
    }

    // view array that contains all camera properties
    public ViewProperty[] views;

    // camera
    private Camera camera;

    // chess board
    private GameObject chess;
    // scale of chess
    private Vector3 scale;
    // scale of chess in orthographic views
    private Vector3 scaleOrtho;

    // camera transition properties
    public bool onMove = false;
    /// <summary>
    /// During a move, fromPosition and toPosition are stored relative to center, so the slerp in
    /// DoMove arcs around the midpoint instead of cutting straight across.
    /// </summary>
    private Vector3 fromPosition;
    private Vector3 toPosition;
    private Vector3 savPosition;
    private Quaternion fromRotation;
    private Quaternion toRotation;
    private Quaternion savRotation;
    private float distance;
    private Vector3 center;
    private float startTime;
    /// <summary>
    /// fromCam and toCam are zero-based view indices, one less than the camera ids.
    /// </summary>
    private int fromCam;
    private int toCam;
    /// <summary>
    /// Used only by the top-down branch of DoMove: the signed y-rotation to cover and the degrees
    /// turned so far.
    /// </summary>
    private float rotationDegreesAmount;
    private float totalRotation;
    private float rotationDegreesPerSecond = 156;

    /// <summary>
    /// Reference size picked in Awake; Update scales its pixel drag margins by Screen.width /
    /// aspect.x.
    /// </summary>
    Vector2 aspect = Vector2.zero;

    // METHODS

    // determines the aspect that fits the screen the best
    Vector2 DetermineAspect()
    {
        // Five candidate reference sizes that share one width; only their width/height ratios are
        // compared.
        float[] allowedAspectsX = new float[] { 1063f, 1063f, 1063f, 1063f, 1063f };
        float[] allowedAspectsY = new float[] { 850.4f, 797.25f, 708.66666666666f, 664.375f, 597.9375f };

        float[] allowedAspectsCombined = new float[5];

        // Both sides are cast to float so the ratio is not truncated by integer division.
        float screenAspect = (float)Screen.width /
            (float)Screen.height;

        int iii = 0;
        int index = 0;

        // The first ratio is filled before the loop because each pass compares the best index so
        // far (starting at 0) with the new entry.
        allowedAspectsCombined[iii] = allowedAspectsX[iii] / allowedAspectsY[iii];

        for (iii = 1; iii < 5; iii++)
        {
            allowedAspectsCombined[iii] = allowedAspectsX[iii]
                / allowedAspectsY[iii];

            float diff1 = allowedAspectsCombined[index] - screenAspect;

            float diff2 = allowedAspectsCombined[iii] - screenAspect;

            if (diff1 < 0)
                diff1 = -diff1;

            if (diff2 < 0)
                diff2 = -diff2;

            // Strict comparison keeps the earlier entry on a tie; for example a 1600x1000 screen
            // has ratio 1.6, which equals 1063 / 664.375, so index 3 wins.
            if (diff2 < diff1)
            {
                index = iii;
            }
        }

        return new Vector2(allowedAspectsX[index], allowedAspectsY[index]);
    }

    void Awake()
    {
        // Computed once, so later resolution changes do not update the pan margins.
        aspect = DetermineAspect();
        
        // GameObject.Find returns null when no object is named "Chess", and Start would then throw
        // on the scale read.
        chess = GameObject.Find("Chess");
        camera = this.GetComponentInChildren<Camera>();
    }

    // collect scales
    void Start()
    {
        // Captured once as the normal board scale that SetCamera restores when leaving views 2 and
        // 3.
        scale = chess.transform.localScale;

        // Replaces the scale outright instead of multiplying the captured one.
        scaleOrtho = new Vector3(0.88f, 1f, 1f);
    }

    // set camera by camera name
	public void SetCamera(CameraNames name)
	{
		// Every case leaves exactly one of views 0 to 7 enabled, so views must hold at least eight
		// entries. The scale is written only when the group changes, so repeated calls within one
		// group leave it alone.
		switch(name)
		{
            case CameraNames.White_Camera:
                if (views[2].enabled || views[3].enabled)
                {
                    chess.transform.localScale = scale;
                }
                views[0].enabled = true;
                views[1].enabled = false;
                views[2].enabled = false;
                views[3].enabled = false;
                views[4].enabled = false;
                views[5].enabled = false;
                views[6].enabled = false;
                views[7].enabled = false;
                break;
            case CameraNames.Black_Camera:
                if (views[2].enabled || views[3].enabled)
                {
                    chess.transform.localScale = scale;
                }
                views[0].enabled = false;
                views[1].enabled = true;
                views[2].enabled = false;
                views[3].enabled = false;
                views[4].enabled = false;
                views[5].enabled = false;
                views[6].enabled = false;
                views[7].enabled = false;
                break;
                
            case CameraNames.White_Camera_Ortho:
                if (views[0].enabled || views[1].enabled || views[4].enabled 
                    || views[5].enabled || views[6].enabled || views[7].enabled)
                {
                    chess.transform.localScale = scaleOrtho;
                }
                views[0].enabled = false;
                views[1].enabled = false;
                views[2].enabled = true;
                views[3].enabled = false;
                views[4].enabled = false;
                views[5].enabled = false;
                views[6].enabled = false;
                views[7].enabled = false;
                break;
            case CameraNames.Black_Camera_Ortho:
                if (views[0].enabled || views[1].enabled || views[4].enabled 
                    || views[5].enabled || views[6].enabled || views[7].enabled)
                {
                    chess.transform.localScale = scaleOrtho;
                }
                views[0].enabled = false;
                views[1].enabled = false;
                views[2].enabled = false;
                views[3].enabled = true;
                views[4].enabled = false;
                views[5].enabled = false;
                views[6].enabled = false;
                views[7].enabled = false;
                break;

            case CameraNames.White_Top_Camera_Perspec:
                if (views[2].enabled || views[3].enabled)
                {
                    chess.transform.localScale = scale;
                }
                views[0].enabled = false;
                views[1].enabled = false;
                views[2].enabled = false;
                views[3].enabled = false;
                views[4].enabled = true;
                views[5].enabled = false;
                views[6].enabled = false;
                views[7].enabled = false;
                break;

            case CameraNames.Black_Top_Camera_Perspec:
                if (views[2].enabled || views[3].enabled)
                {
                    chess.transform.localScale = scale;
                }
                views[0].enabled = false;
                views[1].enabled = false;
                views[2].enabled = false;
                views[3].enabled = false;
                views[4].enabled = false;
                views[5].enabled = true;
                views[6].enabled = false;
                views[7].enabled = false;
                break;

            case CameraNames.White_Top_Camera_Ortho:
                if (views[2].enabled || views[3].enabled)
                {
                    chess.transform.localScale = scale;
                }
                views[0].enabled = false;
                views[1].enabled = false;
                views[2].enabled = false;
                views[3].enabled = false;
                views[4].enabled = false;
                views[5].enabled = false;
                views[6].enabled = true;
                views[7].enabled = false;
                break;

            case CameraNames.Black_Top_Camera_Ortho:
                if (views[2].enabled || views[3].enabled)
                {
                    chess.transform.localScale = scale;
                }
                views[0].enabled = false;
                views[1].enabled = false;
                views[2].enabled = false;
                views[3].enabled = false;
                views[4].enabled = false;
                views[5].enabled = false;
                views[6].enabled = false;
                views[7].enabled = true;
                break;

            // Any other value, including No_Name, selects view 0.
            default:
                if (views[2].enabled || views[3].enabled)
                {
                    chess.transform.localScale = scale;
                }
                views[0].enabled = true;
                views[1].enabled = false;
                views[2].enabled = false;
                views[3].enabled = false;
                views[4].enabled = false;
                views[5].enabled = false;
                views[6].enabled = false;
                views[7].enabled = false;
                break;
        }
	}

    public void SwitchPlayerView()
    {
        // Instant switch with no animation.
        SwitchPlayerView(false);
    }

    // switch view between black and white camera. Optional move transition.
    public void SwitchPlayerView(bool move)
    {
        int curCamID = GetActiveCameraId();

        // Flips parity: 1↔2, 3↔4, 5↔6, 7↔8.
        int camID = (curCamID % 2 == 0) ? curCamID - 1 : curCamID + 1;

        if (move)
        {
            // Converts the one-based ids to array indices for the transition state.
            fromCam = curCamID - 1;
            toCam = camID - 1;

            // set the camera to initial settings
            InitCamera(curCamID);

            // initiate camera movement routine

            // rotation
            fromRotation = camera.transform.rotation;
            // The end rotation comes from the target view's settings, while the start is whatever
            // pose InitCamera just applied.
            toRotation = Quaternion.Euler(views[toCam].rotation);

            // position
            fromPosition = views[fromCam].position;
            toPosition = views[toCam].position;
            // DoMove divides elapsed travel by this, so at 15 units per second a 40 unit gap takes
            // 40 / 15 ≈ 2.67 s.
            distance = (toPosition - fromPosition).magnitude;
            center = (fromPosition + toPosition) * 0.5f;
            // Re-centering both endpoints makes Vector3.Slerp interpolate direction and length
            // around the midpoint.
            fromPosition -= center;
            toPosition -= center;

            // Only the y Euler angles count; going from 0 to 180 gives 180 degrees, which takes
            // 180 / 156 ≈ 1.15 s in DoMove.
            rotationDegreesAmount = views[toCam].rotation.y - views[fromCam].rotation.y;
            totalRotation = 0;

            startTime = Time.time;

            // Must be set before StartCoroutine because DoMove's loop tests it at once and would
            // exit immediately.
            onMove = true;

            StartCoroutine(DoMove());
        }
        else
        {
            // Clearing the flag also makes a running DoMove leave its loop after its current
            // frame.
            onMove = false;

            // switch the ids now
            SetActiveCameraId(camID);
        }
    }

    // switch to the next view of the same side
    public void NextCamera()
    {
        // Adding 2 keeps the same side; 7 + 2 = 9 wraps to 1 and 8 + 2 = 10 wraps to 2 in
        // SetActiveCameraId.
        int curCamID = GetActiveCameraId() + 2;

        SetActiveCameraId(curCamID);
    }

    // set active camera bei id. 1 - 8
    public void SetActiveCameraId(int camID)
    {
        // Subtracts the view count once: with 8 views 9 becomes 1. Values still out of range
        // afterwards, such as 0 (giving -8) or 20 (giving 12), fall back to 1.
        if (camID > views.Length || camID < 1)
        {
            camID -= views.Length;

            if (camID > views.Length || camID < 1)
            {
                camID = 1;
            }
        }

        // init camera depending on id
        InitCamera(camID);

        // activate the other camera
        SetCamera((CameraNames)camID);
    }

    // get current active camera id. 1 - 8
    public int GetActiveCameraId()
    {
        // Returns the id of the first enabled view, or 1 when none is enabled.
        for (int iii = 0; iii < views.Length; iii++)
        {
            if (views[iii].enabled)
            {
                // Pre-increment turns the zero-based index into the one-based id.
                return ++iii;
            }
        }
        return 1;
    }

    // set camera specific settings
    void InitCamera(int camID)
    {
        // Converts the one-based id to an index; an id of 0 would index -1 and throw.
        camID--;

        camera.transform.position = views[camID].position;
        camera.transform.rotation = Quaternion.Euler(views[camID].rotation);

        camera.orthographic = views[camID].orthographic;

        if (camera.orthographic)
        {
            // Starts each view at the top of its zoom range, the widest orthographic size or field
            // of view.
            camera.orthographicSize = views[camID].zoomMinMax.y;
        }
        else
        {
            camera.fieldOfView = views[camID].zoomMinMax.y;
        }

        camera.nearClipPlane = views[camID].near;

        camera.farClipPlane = views[camID].far;
    }

    // move and rotate the camera from one camera to another
    IEnumerator DoMove()
    {
        while (onMove)
        {


            // Moves starting from indices 0 to 3 travel and rotate; moves starting from the
            // top-down views only rotate in place.
            if (fromCam < 4) //switch between first person views
            {
                // distance covered
                float distCovered = (Time.time - startTime) * 15;

                // fraction of journey completed between start and end position
                float fracJourney = distCovered;

                // With zero distance, the raw covered distance is used instead, which passes 1
                // after 1/15 s; Slerp clamps the fraction to 1 either way.
                if (distance != 0)
                {
                    fracJourney = distCovered / distance;
                }

                // slerp position from start to end with an offset
                Vector3 tmp = Vector3.Slerp(fromPosition, toPosition, fracJourney);
                // The x component of the interpolated offset is negated before the offset is
                // re-added to center.
                tmp.x = -tmp.x;
                camera.transform.position = tmp + center;

                // slerp rotation from start to end
                camera.transform.rotation = Quaternion.Slerp(fromRotation, toRotation, fracJourney);

                // end reached, jump out of while loop
                if (camera.transform.position == views[toCam].position)
                {
                    onMove = false;

                    // Snaps to the target view's full settings and enabled flags; toCam + 1
                    // converts back to an id.
                    SetActiveCameraId(toCam + 1);
                }
            }
            else //switch top down views
            {
                // continue until the full rotation amount is reached
                if (Mathf.Abs(totalRotation) < Mathf.Abs(rotationDegreesAmount))
                {                    
                    // total rotated distance so far
                    totalRotation = (Time.time - startTime) * rotationDegreesPerSecond;

                    // fraction of journey completed between start and end rotation
                    float fracJourney = totalRotation;

                    if (Mathf.Abs(rotationDegreesAmount) > 0)
                    {
                        // Normalizes progress against the unsigned amount; the direction comes
                        // from the quaternion slerp between the start and end rotations.
                        fracJourney = totalRotation / Mathf.Abs(rotationDegreesAmount);
                    }
                    
                    // slerp rotation from start to end
                    camera.transform.rotation = Quaternion.Slerp(fromRotation, toRotation, fracJourney);
                }
                // end reached, jump out of while loop
                else
                {
                    // Reached on the frame after the rotation amount is covered, which finalizes
                    // the view like the travel branch.
                    onMove = false;

                    SetActiveCameraId(toCam + 1);
                }
            }
            // Resumes on the next frame, giving one step per rendered frame.
            yield return null;
        }
    }

    // update camera movement, zoom etc.
    void Update()
    {
        // pinch to zoom
        if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            // Zero-based index of the active view, whose zoom range bounds the pinch.
            int camID = GetActiveCameraId() - 1;

            zoomSpeed = (views[camID].zoomMinMax.y - views[camID].zoomMinMax.x) / zoomSpeedDivider;

            if (camera.orthographic)
            {
                // increase/decrease zoom
                camera.orthographicSize += deltaMagnitudeDiff * zoomSpeed;

                // clamp zoom between min and max zoom
                camera.orthographicSize = Mathf.Max(camera.orthographicSize, views[camID].zoomMinMax.x);
                // Max then Min clamps the size to the view's zoom range, just as Mathf.Clamp does
                // for the field of view below.
                camera.orthographicSize = Mathf.Min(camera.orthographicSize, views[camID].zoomMinMax.y);

            }
            else
            {
                // increase/decrease zoom
                camera.fieldOfView += deltaMagnitudeDiff * zoomSpeed;

                // clamp zoom between min and max zoom
                camera.fieldOfView = Mathf.Clamp(camera.fieldOfView, views[camID].zoomMinMax.x, views[camID].zoomMinMax.y);
            }
        }

        // double tap to reset zoom
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (Input.GetTouch(0).tapCount == 2)
                {
                    // A double tap re-runs InitCamera, which also undoes any panning because
                    // position and rotation are restored.
                    InitCamera(GetActiveCameraId());
                }
            }
        }

        // pan camera when dragging
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // Ignores drags within 100 reference pixels of the left edge and 50 of the right;
                // with a screen 2126 pixels wide and aspect.x 1063, the left margin is 200 screen
                // pixels.
                if (Input.GetTouch(0).position.x > 100 * (Screen.width / aspect.x))
                {
                    // hotControl of 0 means no IMGUI control currently holds the input, so drags
                    // on GUI widgets do not pan.
                    if (Input.GetTouch(0).position.x < Screen.width - 50 * (Screen.width / aspect.x)
                        && GUIUtility.hotControl == 0)
                    {
                        int camID = GetActiveCameraId() - 1;

                        Touch touchZero = Input.GetTouch(0);
                        // Each dragged pixel moves the camera 0.1 world units.
                        Vector2 touchOneDelta = touchZero.deltaPosition * 0.1f;

                        Vector3 tmpPos = camera.transform.position;

                        // Even indices are the White_ views: a drag moves the camera against the
                        // finger, pan[0] is stored as (min, max) for x and pan[1] as (max, min)
                        // for z; the odd-index branch mirrors the direction and both orders.
                        if (camID % 2 == 0)
                        {
                            tmpPos.x -= touchOneDelta.x;
                            tmpPos.z -= touchOneDelta.y;

                            tmpPos.x = Mathf.Max(tmpPos.x, views[camID].pan[0].x);
                            tmpPos.x = Mathf.Min(tmpPos.x, views[camID].pan[0].y);

                            tmpPos.z = Mathf.Min(tmpPos.z, views[camID].pan[1].x);
                            tmpPos.z = Mathf.Max(tmpPos.z, views[camID].pan[1].y);
                        }
                        else
                        {
                            tmpPos.x += touchOneDelta.x;
                            tmpPos.z += touchOneDelta.y;

                            tmpPos.x = Mathf.Min(tmpPos.x, views[camID].pan[0].x);
                            tmpPos.x = Mathf.Max(tmpPos.x, views[camID].pan[0].y);

                            tmpPos.z = Mathf.Max(tmpPos.z, views[camID].pan[1].x);
                            tmpPos.z = Mathf.Min(tmpPos.z, views[camID].pan[1].y);
                        }

                        // The pan persists until InitCamera runs again, for example on a double
                        // tap or a view change.
                        camera.transform.position = tmpPos;
                    }
                }
            }
        }

        // send message to collider script when mouse is pressed/clicked
        if (Input.GetMouseButtonDown(0) && GUIUtility.hotControl == 0)
        {
            // Casts from Camera.main rather than the child camera field.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject != null)
                {
                    // Any object whose collider is hit receives OnTouch through SendMessage; with
                    // default options Unity logs an error when no receiver method exists.
                    hit.collider.gameObject.SendMessage("OnTouch");
                }
            }
        }
    }
}
