/*
 * Turns a 2D collider into a pressable button. A press shrinks target toward pressedScale, and a
 * release that comes while the press is still held fires onClick. Update polls the pointer each
 * frame and cancels the press once it slides off the collider, so a click needs both the press and
 * the release over the button. A static set shared by every instance records which buttons are
 * held, so other code can ask whether any button is pressed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ColliderButton : MonoBehaviour {
    public UnityEngine.Transform target;
    public float pressedScale = 0.9f;
    public float transientTime = 0.5f;

    float scale = 1;
    float targetScale = 1;

    /// <summary>
    /// Static, so IsAnyPress sees presses from every ColliderButton instance, not just this one.
    /// </summary>
    static HashSet<ColliderButton> pressSet = new HashSet<ColliderButton>();

    public static bool IsAnyPress() => pressSet.Count > 0;

    [SerializeField]
    UnityEvent _onClick = new UnityEvent();
    public UnityEvent onClick => _onClick;

    bool pressed = false;
    Vector2 touchPosition;

    BoxCollider2D boxCollider2D;
    void Start()
    {
        boxCollider2D = GetComponent<BoxCollider2D>();
    }
    //从按下到完成松手，是一次Click。和原生的onClick相比，可以支持响应半圆形点击

    void OnPress() {
        pressed = true;
        targetScale = pressedScale;
        pressSet.Add(this);
    }
    
    void OnRelease() {
        if(pressed) {
            pressed = false;
            targetScale = 1;
            pressSet.Remove(this);
        }
    }

    void OnDisable() {
        //防止正在按下时自身disable，否则无法播放release效果。
        OnRelease();
    }

    // Update is called once per frame
    void Update()
    {
        if(pressed) {
            var currentPosition = (Vector2)Input.mousePosition;
            // The hit test runs only when the pointer has moved since the last position that was
            // still inside.
            if(touchPosition != currentPosition) {
                if(boxCollider2D) {
                    // Tests the pointer's world point against the collider's real shape, so round
                    // or odd-shaped colliders respond only inside their outline.
                    if(boxCollider2D.OverlapPoint(UnityEngine.Camera.main.ScreenToWorldPoint(currentPosition))) {
                        touchPosition = currentPosition;
                    }
                    else {
                        OnRelease();
                    }
                }else{
                    // With no BoxCollider2D found in Start, any pointer movement during a press
                    // cancels it.
                    OnRelease();
                }
            }
        }
        if(scale != targetScale) {
            // The rate is pressedScale / transientTime per second; with 0.9 and 0.5 that is 1.8,
            // so going from 1 to 0.9 takes about 0.056 s.
            scale = Mathf.MoveTowards(scale, targetScale, pressedScale/transientTime * Time.deltaTime);
            target.localScale = new Vector3(scale, scale, scale);
        }
    }

    void OnMouseDown() {
        touchPosition = Input.mousePosition;
        OnPress();
    }
    
    void OnMouseUp() {
        // pressed is still true only if neither sliding off, leaving the collider nor disabling
        // cancelled the press.
        if(pressed) {
            //用户滑动，没滑到按钮外面
            if(_onClick != null) {
                _onClick.Invoke();
            }
            Debug.Log("click");
        }
        OnRelease();
    }

    void OnMouseExit() {//用户滑动，滑到按钮外面
        OnRelease();
    }
    void Reset() {
        target = transform;
    }
}
