/*
 * Collider toggle. A press scales target toward pressedScale, and a release while the press is
 * still held flips isOn, which shows or hides turnOnShow and raises onToggle. Any horizontal
 * pointer movement, leaving the collider or being disabled cancels the press. A static set of held
 * toggles answers IsAnyPress.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ColliderToggle : MonoBehaviour {
    public Action<bool> onToggle;
    public UnityEngine.Transform target;
    public float pressedScale = 0.9f;
    public float transientTime = 0.5f;

    float scale = 1;
    float targetScale = 1;

    static HashSet<ColliderToggle> pressSet = new HashSet<ColliderToggle>();

    public static bool IsAnyPress() => pressSet.Count > 0;

    bool _isOn = false;
    public bool isOn { 
        get {
            return _isOn;
        }
        set {
            // Each assignment shows or hides turnOnShow and calls onToggle, even when the value is
            // unchanged.
            _isOn = value;
            turnOnShow.SetActive(value);
            if(onToggle != null) {
                onToggle(value);
            }
        }
    }
    public GameObject turnOnShow;

    bool pressed = false;
    Vector2 touchPosition;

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
        // Only x is compared, so a one-pixel horizontal move cancels the press while vertical
        // movement does not.
        if(pressed && touchPosition.x != Input.mousePosition.x) {
            OnRelease();
        }
        if(scale != targetScale) {
            scale = Mathf.MoveTowards(scale, targetScale, pressedScale/transientTime * Time.deltaTime);
            target.localScale = new Vector3(scale, scale, scale);
        }
    }

    void OnMouseDown() {
        touchPosition = Input.mousePosition;
        OnPress();
    }
    
    void OnMouseUp() {
        if(pressed) {
            // Goes through the property so turnOnShow and onToggle follow the new state.
            isOn = !_isOn;
            Debug.Log("click toggle");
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
