/*
 * Turns mouse button 0 into a per-frame swipe state machine over whatever the pointer hits. Each
 * Update takes the hit from the last UICamera hit, or from a physics raycast when no UICamera
 * exists. It then advances state from begin through stay or drag to end or drag_end. Other scripts
 * poll state, the stored points and the scale-corrected DeltaPoint and LocalHitPoint.
 */
using UnityEngine;
using Flow;

public class InputController : SceneSingleton<InputController>
{
    //Singleton
	public UIRoot uiRoot;
    public Camera camera;
    public UICamera[] uiCameras;

    public enum InputState
    {
        none,    //無効
        begin,   //スワイプ開始
        drag,    //スワイプ中
        stay,    //タップ放置中
        end,     //スワイプ終了
        drag_end //スワイプ終了（ドラッグしていた指をこの時点で離した時）
    }

    public InputState    postState;
    public InputState    state;

    public Vector3       beginPoint;
    public Vector3       endPoint;
    public Vector3       postPoint;
    Vector3       deltaPoint;
    public RaycastHit hit = new RaycastHit();

    public Vector3 DeltaPoint
    {
        // Dividing by the UIRoot x scale converts world units to UIRoot-local units; for example
        // 1.0 at scale 0.0025 gives 400.
        get { return deltaPoint/uiRoot.transform.localScale.x; }
    }
	public Vector3 LocalHitPoint
    {
        get { return hit.point/uiRoot.transform.localScale.x; }
    }

    // Use this for initialization
    void Start()
    {
        camera = GameObject.Find("Camera").GetComponent<Camera>();
        uiCameras = FindObjectsOfType<UICamera>();
		uiRoot = FindObjectOfType<UIRoot>();
    }

    // Update is called once per frame
    void Update()
    {
        if (uiCameras.Length > 0)
        {
            hit = UICamera.lastHit;
        }
        else
        {
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray,out hit,10000f);
        }

        // Frames with no hit, or with a hit on the UI layer, leave state and points untouched.
        if (hit.collider != null && hit.collider.gameObject.layer != LayerMask.NameToLayer("UI"))
        {
            // end and drag_end last a single frame: the next frame with a valid hit resets them to
            // none.
            if (state == InputState.end || state == InputState.drag_end || state == InputState.none)
            {
                ChangeState(InputState.none);
            }

            if (Input.GetMouseButtonDown(0))
            {
                ChangeState(InputState.begin);
                beginPoint = hit.point;
                postPoint = beginPoint;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (state == InputState.begin || state == InputState.stay)
                {
                    ChangeState(InputState.end);
                }
                else if (state == InputState.drag)
                {
                    ChangeState(InputState.drag_end);
                }
                endPoint = hit.point;

            }
            else if (Input.GetMouseButton(0))
            {
                Vector3 currentPosition = hit.point;
                if (state == InputState.begin || state == InputState.stay)
                {
                    deltaPoint = currentPosition - postPoint;
                    // Movement above 0.01 world units since the last point counts as a drag.
                    // Smaller moves become stay and reset postPoint to beginPoint, so the
                    // threshold is measured from the press point.
                    if (deltaPoint.magnitude > 0.01f)
                    {
                        ChangeState(InputState.drag);
                        postPoint = currentPosition;
                    }
                    else
                    {
                        ChangeState(InputState.stay);
                        deltaPoint = Vector3.zero;
                        postPoint = beginPoint;
                    }

                }
                else if (state == InputState.drag)
                {
                    //ドラック中
                    deltaPoint = currentPosition - postPoint;
                    ChangeState(InputState.drag);
                    postPoint = currentPosition;
                }
            }
        }
    }
    /// <summary>
    /// Records the previous state in postState before switching.
    /// </summary>
    private void ChangeState(InputState _state)
    {
        postState = state;
        state = _state; 
    }
}
