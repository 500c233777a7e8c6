/*
 * Drives keyboard and gamepad focus over NGUI panels: a highlight sprite is tweened onto one
 * button at a time, and arrow keys, D-pad axes or controller buttons move it to neighbouring
 * buttons. Panels announce themselves through NotificationCenter enable and disable messages. The
 * handlers push them onto or pop them off enabledList, and MovePanel then picks a button in the
 * topmost panel from that panel's EnabledPanelData. Every move goes through SetButtonFocusSprite,
 * which updates currentKeyButtonData and starts the position, width and height tweens, and then
 * through MoveScroll, which scrolls an entered scroll view toward the new button. Coroutines are
 * started and stopped by method name, so a new start replaces a running copy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Expects enabledPanelDataList and focusSprite to be assigned in the Inspector, since Awake and
/// Update use them directly.
/// </summary>
public class KeyButtonController : MonoBehaviour
{
    /// <summary>
    /// Highlight that is moved and resized onto the focused button. It is hidden when no panel is
    /// open or when the top panel has no EnabledPanelData.
    /// </summary>
    public UISprite focusSprite;
    public UILabel buttonNameLabel;
    public UILabel deviceNameLabel;
    public UIScrollView[] scrollViews;

    /// <summary>
    /// The panel that owns focus: either the top of enabledList or a scroll view entered with
    /// submit. Remove clears it together with currentButton and the data fields when a listed panel
    /// goes away.
    /// </summary>
    public GameObject currentPanel;
    public GameObject currentButton;

    public string currentPanelName = string.Empty;

    /// <summary>
    /// Set only when submit enters a scroll view. While it is null, MoveScroll does nothing. Add
    /// and OnKeyEscape reset it.
    /// </summary>
    public UIScrollView enabledScrollView;

    /// <summary>
    /// Stack of open panels in the order they were last enabled, with the top at the end. Focus
    /// always goes to the last element.
    /// </summary>
    public List<GameObject> enabledList = new List<GameObject>();

    /// <summary>
    /// Inspector-filled navigation data for each panel. Scroll views entered at runtime are
    /// appended to it.
    /// </summary>
    public List<EnabledPanelData> enabledPanelDataList;
    public EnabledPanelData lastEnabledPanelData;
    public EnabledPanelData currentEnabledPanelData;

    /// <summary>
    /// Entry for the focused button, holding its up, down, left and right neighbours. While it is
    /// null, Update ignores keys and the Button* moves return at once.
    /// </summary>
    public KeyButtonData currentKeyButtonData;

    /// <summary>
    /// Maps a panel GameObject to its navigation data. It is filled in Awake and lazily by
    /// GetEnabledPanelDataByUIScrollView.
    /// </summary>
    public Dictionary<GameObject, EnabledPanelData> enabledPanelDataDict
        = new Dictionary<GameObject, EnabledPanelData>();

    /// <summary>
    /// Button remembered for a scroll-view panel when focus leaves it for a non-scroll panel,
    /// restored when focus comes back.
    /// </summary>
    public Dictionary<EnabledPanelData, GameObject> lastButtonDict
        = new Dictionary<EnabledPanelData, GameObject>();

    /// <summary>
    /// Duration in seconds of each focus tween. Speed is derived from distance divided by this
    /// value. At 0 the first step overshoots (or yields NaN for zero distance) and the focus snaps
    /// to its target.
    /// </summary>
    public float buttonMoveTime = 0.2f;

    /// <summary>
    /// Mirrors OnApplicationFocus. While it is false, Update handles no keys.
    /// </summary>
    bool applicaionFocus = true;

    void Awake()
    {
        lastEnabledPanelData = null;
        currentEnabledPanelData = null;
        currentKeyButtonData = null;

        Debug.Log("KeyButtonController Awaked");

       // Every panel message pair maps to the same two handlers, so all these panels are treated
       // alike. The panel itself travels in the notification's userInfo under "gameObject".
       var nc = SceneSingleton<NotificationCenter>.Instance;

       nc.AddObserver(On_KeyButtonPanel_Enabled, Message.RenlavioPanel_Enabled);
       nc.AddObserver(On_KeyButtonPanel_Disabled, Message.RenlavioPanel_Disabled);

       nc.AddObserver(On_KeyButtonPanel_Enabled, Message.CreditPanel_Enabled);
       nc.AddObserver(On_KeyButtonPanel_Disabled, Message.CreditPanel_Disabled);

       nc.AddObserver(On_KeyButtonPanel_Enabled, Message.PlayerCollectionPanel_Enabled);
       nc.AddObserver(On_KeyButtonPanel_Disabled, Message.PlayerCollectionPanel_Disabled);

       nc.AddObserver(On_KeyButtonPanel_Enabled, Message.EnemyCollectionPanel_Enabled);
       nc.AddObserver(On_KeyButtonPanel_Disabled, Message.EnemyCollectionPanel_Disabled);

       nc.AddObserver(On_KeyButtonPanel_Enabled, Message.MissionPanel_Enabled);
       nc.AddObserver(On_KeyButtonPanel_Disabled, Message.MissionPanel_Disabled);

       nc.AddObserver(On_KeyButtonPanel_Enabled, Message.StatisticsPanel_Enabled);
       nc.AddObserver(On_KeyButtonPanel_Disabled, Message.StatisticsPanel_Disabled);

       nc.AddObserver(On_KeyButtonPanel_Enabled, Message.GachaPanel_Enabled);
       nc.AddObserver(On_KeyButtonPanel_Disabled, Message.GachaPanel_Disabled);

       nc.AddObserver(On_KeyButtonPanel_Enabled, Message.OptionPanel_Enabled);
       nc.AddObserver(On_KeyButtonPanel_Disabled, Message.OptionPanel_Disabled);

       nc.AddObserver(On_KeyButtonPanel_Enabled, Message.PublicPopupPanel_Enabled);
       nc.AddObserver(On_KeyButtonPanel_Disabled, Message.PublicPopupPanel_Disabled);

       nc.AddObserver(On_KeyButtonPanel_Enabled, Message.DailyBonusPanel_Enabled);
       nc.AddObserver(On_KeyButtonPanel_Disabled, Message.DailyBonusPanel_Disabled);

       nc.AddObserver(On_KeyButtonPanel_Enabled, Message.PausePanel_Enabled);
       nc.AddObserver(On_KeyButtonPanel_Disabled, Message.PausePanel_Disabled);

       nc.AddObserver(On_KeyButtonPanel_Enabled, Message.ContinuePanel_Enabled);
       nc.AddObserver(On_KeyButtonPanel_Disabled, Message.ContinuePanel_Disabled);

       nc.AddObserver(On_KeyButtonPanel_Enabled, Message.ErrorPanel_Enabled);
       nc.AddObserver(On_KeyButtonPanel_Disabled, Message.ErrorPanel_Disabled);

       // Each UIButton's collider is switched off, so the button is driven by this controller
       // instead of pointer hits. Copying defaultColor into disabledColor keeps it drawn in its
       // normal color while the collider is off.
       for(int i = 0; i < enabledPanelDataList.Count; i++)
       {
           EnabledPanelData data = enabledPanelDataList[i];

           for(int k = 0; k < data.keyButtonDatas.Length; k++)
           {
               KeyButtonData keyButtonData = data.keyButtonDatas[k];

               UIButton button = keyButtonData.button.GetComponent<UIButton>();

               if(button != null)
               {
                   // Assumes that an object with a UIButton also carries a Collider.
                   Collider collider = keyButtonData.button.GetComponent<Collider>();
                   collider.enabled = false;
                   button.disabledColor = button.defaultColor;
               }
            }
           // Each panel may appear only once in enabledPanelDataList. A repeat makes
           // Dictionary.Add throw ArgumentException.
           enabledPanelDataDict.Add(data.panel, data);
       }
    }

    void Start()
    {
        Debug.Log("KeyButtonController Started");

        // Started by name, because only coroutines started with a string can later be stopped by
        // that string, as OnApplicationFocus does.
        System.Func<IEnumerator> function = DPadAxisInputDelayCoroutine;
        StopCoroutine(function.Method.Name);
        StartCoroutine(function.Method.Name);

        System.Func<IEnumerator> function2 = DPadButtonInputDelayCoroutine;
        StopCoroutine(function2.Method.Name);
        StartCoroutine(function2.Method.Name);

        // Runs for the object's whole lifetime. Losing application focus does not stop it.
        System.Func<IEnumerator> checkDefaultFunction = CheckDefaultEnabled;
        StartCoroutine(checkDefaultFunction.Method.Name);

    }

    void Update()
    {
        // Keys are read on release (GetKeyUp). The else-if chain performs at most one action per
        // frame.
        if(applicaionFocus == false)
            return;

        if(currentKeyButtonData != null)
        {
            if(Input.GetKeyUp(KeyCode.UpArrow))
            {
                ButtonUp();
            }
            else if(Input.GetKeyUp(KeyCode.DownArrow))
            {
                ButtonDown();
            }
            else if(Input.GetKeyUp(KeyCode.LeftArrow))
            {
                ButtonLeft();
            }
            else if(Input.GetKeyUp(KeyCode.RightArrow))
            {
                ButtonRight();
            }
            else if(Input.GetKeyUp(KeyCode.Backspace) ||
                    Input.GetKeyUp(KeyCode.Escape))
            {
                OnKeyEscape();
            }
            else if(Input.GetButtonUp("KEYBOARD SUBMIT"))
            {
                OnKeyUpReturn();
            }
        }
        
        // Once the last panel is gone, the highlight is hidden even though no key handling ran.
        if(enabledList.Count == 0 && focusSprite.gameObject.activeSelf)
            focusSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Brings the panel to the top of the stack. For example, with [A,B,C], Add(A) gives [B,C,A],
    /// and Add(C) leaves the stack unchanged. Either way the top is refocused. Any entered scroll
    /// view is forgotten.
    /// </summary>
    void Add(GameObject enabledGameObject)
    {
        currentPanelName = enabledGameObject.name;
        currentPanel = enabledGameObject;
        enabledScrollView = null;

        if(enabledList.Contains(enabledGameObject))
        {
            if(enabledList[enabledList.Count - 1] != enabledGameObject)
            {
                enabledList.Remove(enabledGameObject);
                enabledList.Add(enabledGameObject);
            }
        }
        else
            enabledList.Add(enabledGameObject);

        MovePanel(enabledList[enabledList.Count - 1]);
        Debug.Log(enabledList[enabledList.Count - 1]);
    }

    /// <summary>
    /// Pops a panel. Current state is cleared only if the panel was listed. Whenever panels remain,
    /// the new top is refocused, even if the removed one was not on top.
    /// </summary>
    void Remove(GameObject disabledGameObject)
    {
        if(disabledGameObject == null)
            return;

        if(enabledList.Contains(disabledGameObject))
        {
            enabledList.Remove(disabledGameObject);

            currentPanelName = string.Empty;
            currentPanel = null;
            currentButton = null;
            currentKeyButtonData = null;
            currentEnabledPanelData = null;
        }

        if(enabledList.Count == 0)
            return;

        GameObject go = enabledList[enabledList.Count - 1];

        currentPanelName = go.name;
        currentPanel = go;
        
        MovePanel(go);
    }

    /// <summary>
    /// Swaps currentEnabledPanelData for the panel's data, keeps the previous data in
    /// lastEnabledPanelData, then chooses which button gets focus.
    /// </summary>
    void MovePanel(GameObject panelGameObject)
    {

        if(enabledPanelDataDict.ContainsKey(panelGameObject))
        {
            lastEnabledPanelData = currentEnabledPanelData;
            currentEnabledPanelData = enabledPanelDataDict[panelGameObject];

            bool lastScrollView = false;
            if(lastEnabledPanelData != null)
                lastScrollView = lastEnabledPanelData.IsScrollView;
            bool currentScrollView = false;
            if(currentEnabledPanelData != null)
                currentScrollView = currentEnabledPanelData.IsScrollView;
            Debug.Log(lastScrollView+"  "+currentScrollView);
            GameObject lastButtonGameObj = null;

            // Entering a scroll-view panel from a non-scroll one restores its remembered button.
            // Leaving a scroll view for a non-scroll panel stores whatever currentButton holds at
            // that moment.
            if(!lastScrollView && currentScrollView)
            {
                if(lastButtonDict.ContainsKey(currentEnabledPanelData))
                {
                    lastButtonGameObj = lastButtonDict[currentEnabledPanelData];
                }
            }
            else if(lastScrollView && !currentScrollView)
            {
                lastButtonDict[lastEnabledPanelData]
                    = currentButton;
            }

            // Without a remembered button the choice is made in this order. First is
            // defaultKeyButton if it is active. If it is inactive, the first active entry of
            // defaultKeyButtons is used. If no defaultKeyButton is set, the first keyButtonDatas
            // entry is used. If the default is inactive and no listed default is active, focus
            // stays where it was.
            if(lastButtonGameObj != null)
            {
                SetButtonFocusSprite(lastButtonGameObj);
            }
            else
            {
                if(currentEnabledPanelData.defaultKeyButton != null)
                {
                    Debug.Log(currentEnabledPanelData.defaultKeyButton + "  " + currentEnabledPanelData.defaultKeyButton.activeSelf);
                    if(currentEnabledPanelData.defaultKeyButton.activeSelf)
                    {
                        SetButtonFocusSprite(currentEnabledPanelData.defaultKeyButton);
                    }
                    else
                    {
                        for(int i = 0; i < currentEnabledPanelData.defaultKeyButtons.Length; i++)
                        {
                            if(currentEnabledPanelData.defaultKeyButtons[i].activeSelf)
                            {
                                SetButtonFocusSprite(currentEnabledPanelData.defaultKeyButtons[i]);
                                break;
                            }
                            
                        }
                    }
                }
                else if(currentEnabledPanelData.keyButtonDatas.Length > 0)
                    SetButtonFocusSprite(currentEnabledPanelData.keyButtonDatas[0].button);
            }

        }
        else
        {
            // A panel without registered data hides the highlight. currentKeyButtonData is left
            // untouched.
            currentEnabledPanelData = null;
            focusSprite.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Points currentKeyButtonData at the entry whose button matches. If none matches, the previous
    /// entry stays. Then the highlight is tweened to the button: a UISprite wins over a UIPanel,
    /// and an object with neither is not focused.
    /// </summary>
    void SetButtonFocusSprite(GameObject button)
    {
        for(int i = 0; i < currentEnabledPanelData.keyButtonDatas.Length; i++)
        {
            KeyButtonData keyButtonData = currentEnabledPanelData.keyButtonDatas[i];

            if(keyButtonData.button == button)
            {
                currentKeyButtonData = keyButtonData;
                break;
            }
        }

        UISprite sprite = button.GetComponent<UISprite>();
        UIPanel panel = button.GetComponent<UIPanel>();
        if(sprite != null)
        {
            currentButton = button;

            focusSprite.gameObject.SetActive(true);
            focusSprite.pivot = sprite.pivot;
                     
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("gameObject", focusSprite.gameObject);
            dict.Add("sprite", focusSprite);

            // The sprite's int sizes are cast to float before boxing, because MoveWidth and
            // MoveHeight unbox them as float, and unboxing a boxed int as float throws.
            dict.Add("width", (float)sprite.width);
            dict.Add("height", (float)sprite.height);

            dict.Add("targetPosition", sprite.transform.position);
            // Passing the transform makes MoveCoroutine keep following the button after it
            // arrives, for example while a scroll view moves it.
            dict.Add("targetTransform", button.transform);

            System.Func<object, IEnumerator> function = MoveFocusCoroutine;
            StopCoroutine(function.Method.Name);
            StartCoroutine(function.Method.Name, dict);
        }
        else if(panel != null)
        {
            // For a clipped panel the target is the centre of its clip region. The highlight is
            // briefly placed at the panel, shifted by clipOffset in local space, read back in
            // world space, and then returned to where it was, so only the tween moves it.
            currentButton = button;

            focusSprite.gameObject.SetActive(true);

            Vector3 lastPosition = focusSprite.transform.position;

            focusSprite.transform.position = panel.transform.position;

            Vector3 position = focusSprite.transform.localPosition;

            position.x += panel.clipOffset.x;
            position.y += panel.clipOffset.y;

            focusSprite.transform.localPosition = position;

            Vector3 targetPosition = focusSprite.transform.position;

            focusSprite.transform.position = lastPosition;

            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("gameObject", focusSprite.gameObject);
            dict.Add("sprite", focusSprite);

            dict.Add("width", panel.width);
            dict.Add("height", panel.height);

            // No targetTransform is passed here, so the highlight stops at this fixed point.
            dict.Add("targetPosition", targetPosition);
            
            System.Func<object, IEnumerator> function = MoveFocusCoroutine;
            StopCoroutine(function.Method.Name);
            StartCoroutine(function.Method.Name, dict);
        }
    }

    /// <summary>
    /// Scrolls the entered scroll view so the focused button heads toward world y = 0. For example,
    /// a button at y = 0.4 yields move (0,-0.4,0), and one at y = -0.3 yields (0,0.3,0).
    /// </summary>
    void MoveScroll()
    {
        if(enabledScrollView != null)
        { 
            Bounds bounds = enabledScrollView.bounds;
            float height = bounds.max.y - bounds.min.y;

            UIProgressBar progressBar = enabledScrollView.verticalScrollBar;

            Vector3 move = Vector3.down * currentButton.transform.position.y;

            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("scrollView", enabledScrollView);
            dict.Add("progressBar", progressBar);
            dict.Add("move", move);

            Debug.Log("move - " + move);
            System.Func<object, IEnumerator> function = MoveScrollCoroutine;
            StopCoroutine(function.Method.Name);
            StartCoroutine(function.Method.Name, dict);
        }
    }
    
    /// <summary>
    /// Returns the registered data for a scroll view. Otherwise it builds the data once, with one
    /// entry per direct child in child order, inactive children included. It registers the data in
    /// both the list and the dictionary and only then calls ConnectKeyButtonDatas. Later calls
    /// reuse it.
    /// </summary>
    EnabledPanelData GetEnabledPanelDataByUIScrollView(UIScrollView scrollView)
    {
        if(enabledPanelDataDict.ContainsKey(scrollView.gameObject))
            return enabledPanelDataDict[scrollView.gameObject];
        else
        {
            EnabledPanelData data = new EnabledPanelData();

            data.panel = scrollView.gameObject;
            data.keyButtonDatas = new KeyButtonData[scrollView.transform.childCount ];
            Debug.Log(scrollView.transform.childCount);
            for(int i = 0; i < scrollView.transform.childCount; i++)
            {
                Transform child = scrollView.transform.GetChild(i);
                data.keyButtonDatas[i] = new KeyButtonData();
                data.keyButtonDatas[i].button = child.gameObject;
            }

            enabledPanelDataList.Add(data);
            enabledPanelDataDict.Add(scrollView.gameObject, data);
            data.ConnectKeyButtonDatas();
            return data;
        }
    }

    void AppleTVMenuButton(bool enable)
    {
    }

    /// <summary>
    /// Repeated notifications with the same value are ignored. Losing focus stops both input
    /// coroutines. Regaining focus restarts them from their first phase, so no half-finished hold
    /// survives.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if(applicaionFocus == focus)
            return;

        applicaionFocus = focus;
        Debug.Log("ApplicaionFocus : " + focus);
        if(focus)
        {
            System.Func<IEnumerator> function = DPadAxisInputDelayCoroutine;
            StopCoroutine(function.Method.Name);
            StartCoroutine(function.Method.Name);

            System.Func<IEnumerator> function2 = DPadButtonInputDelayCoroutine;
            StopCoroutine(function2.Method.Name);
            StartCoroutine(function2.Method.Name);
        }
        else
        {
            System.Func<IEnumerator> function = DPadAxisInputDelayCoroutine;
            StopCoroutine(function.Method.Name);

            System.Func<IEnumerator> function2 = DPadButtonInputDelayCoroutine;
            StopCoroutine(function2.Method.Name);
        }
    }
    
    /// <summary>
    /// Follows the up link. Inactive targets are skipped by asking the panel data for the next
    /// button in the same direction, until an active one or null is reached. Null means the move is
    /// dropped.
    /// </summary>
    void ButtonUp()
    {
        if(currentKeyButtonData == null)
            return;

        GameObject gameObject = currentKeyButtonData.up;

        while(gameObject != null && gameObject.activeSelf == false)
        {
            gameObject = currentEnabledPanelData.Up(gameObject);
        }

        if(gameObject != null)
        {
            SetButtonFocusSprite(gameObject);
            MoveScroll();
        }
    }

    /// <summary>
    /// Same walk as ButtonUp, using the down link.
    /// </summary>
    void ButtonDown()
    {
        if(currentKeyButtonData == null)
            return;

        GameObject gameObject = currentKeyButtonData.down;

        while(gameObject != null && gameObject.activeSelf == false)
        {
            gameObject = currentEnabledPanelData.Down(gameObject);
        }

        if(gameObject != null)
        {
            SetButtonFocusSprite(gameObject);  
            MoveScroll(); 
        } 
    }

    /// <summary>
    /// Same walk as ButtonUp, using the left link.
    /// </summary>
    void ButtonLeft()
    {
        if(currentKeyButtonData == null)
            return;

        GameObject gameObject = currentKeyButtonData.left;

        while(gameObject != null && gameObject.activeSelf == false)
        {
            gameObject = currentEnabledPanelData.Left(gameObject);
        }

        if(gameObject != null)
        {
            SetButtonFocusSprite(gameObject);   
            MoveScroll();
        }
    }

    /// <summary>
    /// Same walk as ButtonUp, using the right link.
    /// </summary>
    void ButtonRight()
    {
        if(currentKeyButtonData == null)
            return;

        GameObject gameObject = currentKeyButtonData.right;

        while(gameObject != null && gameObject.activeSelf == false)
        {
            gameObject = currentEnabledPanelData.Right(gameObject);
        }

        if(gameObject != null)
        {
            SetButtonFocusSprite(gameObject);   
            MoveScroll();
        }
    }

    void OnKeyUpReturn()
    {
        // Only the first onClick delegate runs, and only when the button is active. An empty
        // onClick or a throwing handler is logged as an error with its exception.
        UIButton button = currentKeyButtonData.button.GetComponent<UIButton>();
        // An object carrying both components is treated as a button.
        UIScrollView scrollView = currentKeyButtonData.button.GetComponent<UIScrollView>();

        if(button != null)
        {   
            try
            {
                Debug.Log(button);
                Debug.Log(button.gameObject);
                Debug.Log(button.onClick);
                if(button.gameObject.activeSelf)
                {
                    Debug.Log(button.onClick);
                    Debug.Log(button.onClick.Count);
                    button.onClick[0].Execute();
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(button + " : " + e);
            }
        }
        else if(scrollView != null)
        {
            Debug.Log(scrollView.transform.parent);

            Debug.Log(scrollView);
            
            // Submit on a scroll view enters it as a nested panel. It is not pushed onto
            // enabledList; it only becomes the current panel, and its first or remembered child is
            // focused and scrolled to.
            EnabledPanelData data = GetEnabledPanelDataByUIScrollView(scrollView);

            currentPanelName = data.panel.name;
            currentPanel = data.panel;

            enabledScrollView = scrollView;

            MovePanel(data.panel);
            MoveScroll();
        }
        else
        {
            Debug.LogError(string.Format("gameObject({0}) not has UIButton or UIScrollView Component", 
                currentKeyButtonData.button));
        }
    }

    /// <summary>
    /// Escape only leaves an entered scroll view and does nothing on an ordinary panel. Because the
    /// scroll view was never listed, Remove keeps the current data and just refocuses the top
    /// listed panel, which lets MovePanel save the button for the next entry.
    /// </summary>
    void OnKeyEscape()
    {
        if(currentPanel != null)
        {
            UIScrollView scrollView = currentPanel.GetComponent<UIScrollView>();

            if(scrollView != null)
            {
                enabledScrollView = null;
                Remove(currentPanel);
            }
           }
    }

    /// <summary>
    /// Enable messages push the panel given in userInfo.
    /// </summary>
    void On_KeyButtonPanel_Enabled(Notification notification)
    {
        GameObject go = (GameObject)notification.userInfo["gameObject"];

        Debug.Log(string.Format("Enabled Panel : {0}", go));

        Add(go);
    }

    /// <summary>
    /// Disable messages pop the panel given in userInfo. A null gameObject is ignored by Remove.
    /// </summary>
    void On_KeyButtonPanel_Disabled(Notification notification)
    {
        GameObject go = (GameObject)notification.userInfo["gameObject"];

        Remove(go);
    }

    /// <summary>
    /// Restarts the position, width and height tweens on the same dictionary so they run in
    /// parallel, then ends at once. Stopping them first cancels a tween, including a follow loop,
    /// that is still heading to the old button.
    /// </summary>
    IEnumerator MoveFocusCoroutine(object obj)
    {
        Dictionary<string, object> dict = (Dictionary<string, object>)obj;

        
        System.Func<object, IEnumerator> moveFunc = MoveCoroutine;
        System.Func<object, IEnumerator> widthFunc = MoveWidth;
        System.Func<object, IEnumerator> heightFunc = MoveHeight;
        
        StopCoroutine(moveFunc.Method.Name);
        StopCoroutine(widthFunc.Method.Name);
        StopCoroutine(heightFunc.Method.Name);

        StartCoroutine(moveFunc.Method.Name, dict);
        StartCoroutine(widthFunc.Method.Name, dict);
        StartCoroutine(heightFunc.Method.Name, dict);
        
        yield break;
    }

    /// <summary>
    /// Moves straight toward the target at a constant speed chosen so the trip takes about
    /// buttonMoveTime. For example, 100 units at 0.2 s gives 500 units/s, about 8.3 per frame at 60
    /// fps. A zero distance ends at once, because 0 &lt; 0 is false.
    /// </summary>
    IEnumerator MoveCoroutine(object obj)
    {
        Dictionary<string, object> dict = (Dictionary<string, object>)obj;


        GameObject go = (GameObject)dict["gameObject"];

        Vector3 originPosition = go.transform.position;

        Vector3 targetPosition = (Vector3)dict["targetPosition"];

        float totalDistance = Vector3.Distance(originPosition, targetPosition);
        float accumDistance = 0f;

        float speed = (totalDistance / buttonMoveTime);

        Vector3 movePosition = originPosition - targetPosition;
        Vector3 direction = movePosition.normalized;
     
        // This jump to the target is overwritten by the first step below within the same frame. It
        // shows only when the loop breaks immediately.
        go.transform.position = targetPosition;

        if(dict.ContainsKey("targetTransform"))
        {
            Transform targetTransform = (Transform)dict["targetTransform"];

            while(true)
            {
                Vector3 deltaPosition = direction * speed * Time.deltaTime;
                accumDistance += deltaPosition.magnitude;

                if(accumDistance < totalDistance)
                {
                    originPosition -= deltaPosition;
                    go.transform.position = originPosition;
                    yield return null;

                    // If the followed button moved during the frame, a new run starts from the
                    // current position toward the new spot, again over buttonMoveTime, and this
                    // one ends. The restart goes by name, so StopCoroutine in MoveFocusCoroutine
                    // still reaches it.
                    if(targetTransform.position != targetPosition)
                    {
                        System.Func<object, IEnumerator> function = MoveCoroutine;
                        dict["targetPosition"] = targetTransform.position;
                        StartCoroutine(function.Method.Name, dict);
                        yield break;
                    }
                }
                else
                    break;
            }

            // After arriving, the highlight tracks the button every frame until the next
            // MoveFocusCoroutine stops this coroutine.
            while(true)
            {
                go.transform.position = targetTransform.position;
                yield return null;
            }
        }
        else
        {
 
            while(true)
            {
                Vector3 deltaPosition = direction * speed * Time.deltaTime;
                accumDistance += deltaPosition.magnitude;

                if(accumDistance < totalDistance)
                {
                    originPosition -= deltaPosition;
                    go.transform.position = originPosition;
                    yield return null;
                }
                else
                    break;
            }

            go.transform.position = targetPosition;
        }
    }

    /// <summary>
    /// Tweens the sprite width linearly over buttonMoveTime. For example, 100 to 60 gives a
    /// distance of 40, direction -1 and 200 per second. The float accumulator avoids losing
    /// fractions to the int truncation on each frame, and the final line sets the exact target.
    /// </summary>
    IEnumerator MoveWidth(object obj)
    {
        Dictionary<string, object> dict = (Dictionary<string, object>)obj;
        
        UISprite sprite = (UISprite)dict["sprite"];

        float targetWidth = (float)dict["width"];
        float originWidth = sprite.width;

        
        float totalDistance = (targetWidth - originWidth);

        float direction = 1f;
        if(totalDistance < 0f)
        {
            direction = -1f;
            totalDistance = -totalDistance;
        }

        float speed = (totalDistance / buttonMoveTime);

        float width = originWidth;
        float accumWidth = 0f;
        while(true)
        {
            float deltaWidth = (speed * direction) * Time.deltaTime;
            accumWidth += Mathf.Abs(deltaWidth);

            if(accumWidth < totalDistance)
            {    
                width += deltaWidth;
                sprite.width = (int)width;
                yield return null;
            }
            else
                break;
        }

        sprite.width = (int)targetWidth;
    }

    /// <summary>
    /// Height counterpart of MoveWidth, with the same timing and the same final snap.
    /// </summary>
    IEnumerator MoveHeight(object obj)
    {
        Dictionary<string, object> dict = (Dictionary<string, object>)obj;
        
        UISprite sprite = (UISprite)dict["sprite"];

        float targetHeight = (float)dict["height"];
        float originHeight = sprite.height;

        float totalDistance = (targetHeight - originHeight);

        float direction = 1f;
        if(totalDistance < 0f)
        {
            direction = -1f;
            totalDistance = -totalDistance;
        }

        float speed = (totalDistance / buttonMoveTime);

        float height = originHeight;
        float accumHeight = 0f;
        while(true)
        {
            float deltaHeight = (speed * direction) * Time.deltaTime;
            accumHeight += Mathf.Abs(deltaHeight);

            if(accumHeight < totalDistance)
            {    
                height += deltaHeight;
                sprite.height = (int)height;
                yield return null;
            }
            else
                break;
        }

        sprite.height = (int)targetHeight;
    }

    /// <summary>
    /// Scrolls at a fixed 5 world units per second rather than over buttonMoveTime. For example, a
    /// move of 0.4 takes about 0.08 s, roughly 5 frames at 60 fps. It ends once the travelled
    /// distance passes the move length or the scroll bar reaches an end.
    /// </summary>
    IEnumerator MoveScrollCoroutine(object obj)
    {
        Dictionary<string, object> dict = (Dictionary<string, object>)obj;


        UIProgressBar progressBar = (UIProgressBar)dict["progressBar"];
        UIScrollView scrollView = (UIScrollView)dict["scrollView"];

        Vector3 move = (Vector3)dict["move"];

        Vector3 direction = move.normalized;
        float totalDistance = move.magnitude;
        float accumDistance = 0f;
        while(true)
        {
            Vector3 delta = (direction * Time.deltaTime * 5);
            float deltaDistance = delta.magnitude;
            accumDistance += deltaDistance;

            if(accumDistance > totalDistance)
            {
                Debug.Log(accumDistance + "   " + totalDistance);
                break;
            }

            // The move is built from Vector3.down alone, so a nonzero move normalizes to exactly
            // (0,±1,0), and these equality tests can match.
            if(direction.y == -1f && progressBar.value <= 0f)
                break;

            if(direction.y == 1f && progressBar.value >= 1f)
                break;

            scrollView.MoveAbsolute(delta);

            // After each step, reaching either end of the bar also ends the scroll, whatever the
            // direction.
            if(progressBar.value >= 1f || progressBar.value <= 0f)
                break;
                
            yield return null;
        }
    }


    delegate void ButtonDirectionDelegate();
    /// <summary>
    /// First phase: waits for an axis at exactly -1 or 1, acts once at once, and remembers that
    /// axis's sign. Horizontal is checked before vertical, and only one move fires.
    /// </summary>
    IEnumerator DPadAxisInputDelayCoroutine()
    {
        float lastX = 0f, lastY = 0f;

        while(true)
        {
            float x = Input.GetAxis("Horizontal");
            float y = Input.GetAxis("Vertical");;
            
            if(x == -1)
            {
                ButtonLeft();
                lastX = x;
                break;
            }
            else if(x == 1)
            {
                ButtonRight();
                lastX = x;
                break;
            }
            else if(y == -1)
            {
                ButtonDown();
                lastY = y;
                break;
            }
            else if(y == 1)
            {
                ButtonUp();
                lastY = y;
                break;
            }
            yield return null;
        }

        // Second phase, auto-repeat: while held, the next move comes after 0.3 s and later ones
        // every 0.1 s. For example, holding right fires at 0, about 0.3, 0.4 and 0.5 s. Both axes
        // can fire in the same tick here.
        float accumTime = 0f;
        float max = 0.3f;
        float min = 0.1f;
        float maxTime = max;
        

        while(true)
        {
            float x = Input.GetAxis("Horizontal");
            float y = Input.GetAxis("Vertical");

            accumTime += Time.deltaTime;

            Debug.Log(string.Format("x = {0}, y = {1}", x, y));
            Debug.Log(string.Format("accumTime = {0}", accumTime));

            // Partial deflection keeps the hold alive without moving, and the timer is reset each
            // time it expires.
            if(accumTime >= maxTime)
            {
                Debug.Log(0);
                if(x == -1)
                {
                    ButtonLeft();
                    maxTime = min;
                }
                else if(x == 1)
                {
                    ButtonRight();
                    maxTime = min;
                }

                if(y == -1)
                {
                    ButtonDown();
                    maxTime = min;
                }
                else if(y == 1)
                {
                    ButtonUp();
                    maxTime = min;
                }

                // Centring both axes ends the hold. The coroutine then restarts itself with fresh
                // lastX and lastY.
                if(x == 0f && y == 0f)
                    break;

                accumTime = 0f;
            }
            else if(x == 0f && y == 0f)
            {
                Debug.Log(1);
                break;
            }
            else
            {
                // Flipping the starting axis to the opposite full value moves at once and brings
                // back the 0.3 s first delay. Only the axis that began the hold has a nonzero last
                // value, so the other axis never takes this path.
                if(lastX != 0 && lastX == x * -1)
                {
                    Debug.Log(2);

                    if(x == -1)
                    {
                        ButtonLeft();
                        maxTime = max;
                        lastX = x;
                    }
                    else if(x == 1)
                    {
                        ButtonRight();
                        maxTime = max;
                        lastX = x;
                    }

                    accumTime = 0f;
                }
                if(lastY != 0 && lastY == y * -1)
                {
                    Debug.Log(3);

                    if(y == -1)
                    {
                        ButtonDown();
                        maxTime = max;
                        lastY = y;
                    }
                    else if(y == 1)
                    {
                        ButtonUp();
                        maxTime = max;
                        lastY = y;
                    }

                    accumTime = 0f;
                }
                
            }

            yield return null;
        }
        // Restarted by name so that OnApplicationFocus can keep stopping it by name.
        System.Func<IEnumerator> function = DPadAxisInputDelayCoroutine;
        StartCoroutine(function.Method.Name);
        yield break;
    }

    /// <summary>
    /// Same two-phase scheme for the D-pad buttons of one controller recognised by its reported
    /// joystick name. The wait phase checks up, down, left and right in that order and acts on the
    /// first held button.
    /// </summary>
    IEnumerator DPadButtonInputDelayCoroutine()
    {
        string buttonName = string.Empty;
        ButtonDirectionDelegate buttonDir = null;
        
        while(true)
        {
			string[] joyStickNames = Input.GetJoystickNames();
			
            for(int i = 0; i < joyStickNames.Length; i++)
			{
				if (joyStickNames[i] == "Microsoft Xbox One Wired Controller")
				{
               		if(Input.GetButton("XBOX UP"))
               		{
                        buttonName = "XBOX UP";
                        buttonDir = ButtonUp;
                        buttonDir();
                    	// The break leaves only the joystick loop. The non-empty buttonName then
                    	// ends the wait.
                    	break;
               		}
               		else if(Input.GetButton("XBOX DOWN"))
               		{
                    	buttonName = "XBOX DOWN";
                    	buttonDir = ButtonDown;
                    	buttonDir();
                    	break;
               		}
					else if(Input.GetButton("XBOX LEFT"))
               		{
                    	buttonName = "XBOX LEFT";
                    	buttonDir = ButtonLeft;
                    	buttonDir();
                    	break;
               		}
               		else if(Input.GetButton("XBOX RIGHT"))
               		{
                    	buttonName = "XBOX RIGHT";
                    	buttonDir = ButtonRight;
                    	buttonDir();
                    	break;
               		}
				}
			}
            if(buttonName != string.Empty)
            {
                break;
            }
            yield return null;
        }

        float accumTime = 0f;
        float max = 0.3f;
        float min = 0.1f;
        float maxTime = max;


        // Repeats the remembered direction after 0.3 s, then every 0.1 s, while that same button
        // stays held. Other buttons are ignored until it is released.
        while(true)
        {
            
            accumTime += Time.deltaTime;
            Debug.Log(1);
            if(Input.GetButton(buttonName))
            {
                Debug.Log(accumTime);
                if(accumTime >= maxTime)
                {
                    Debug.Log(4);

                    buttonDir();
                    accumTime = 0f;
                    maxTime = min;
                }
            }
            else
            {
                Debug.Log(3);
                break;
            }

            yield return null;
        }

        // Restarting resets buttonName and buttonDir, so the next press is detected fresh.
        System.Func<IEnumerator> function = DPadButtonInputDelayCoroutine;
        StartCoroutine(function.Method.Name);
        yield break;
    }

    /// <summary>
    /// Each frame, if the focused button has been deactivated, focus jumps to the first active
    /// entry of defaultKeyButtons. The check stops firing only once currentKeyButtonData points at
    /// an active button, which requires that default to be listed in keyButtonDatas.
    /// </summary>
    IEnumerator CheckDefaultEnabled()
    {

        while(true)
        {
            if(currentEnabledPanelData != null && 
               currentEnabledPanelData.panel != null &&
               currentKeyButtonData != null && 
               currentKeyButtonData.button.activeSelf == false)
            {
                for(int i = 0; i < currentEnabledPanelData.defaultKeyButtons.Length; i++)
                {
                   if(currentEnabledPanelData.defaultKeyButtons[i].activeSelf)
                   {
                       SetButtonFocusSprite(currentEnabledPanelData.defaultKeyButtons[i]);
                       break;
                   }
                }
            }
            yield return null;
        }
    }
}
