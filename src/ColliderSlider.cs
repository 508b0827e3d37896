/*
 * Horizontal slider driven by a 2D box collider. The handle's x is mapped from fill 0..1 across
 * the collider width, inset by sliderBarRadius on each side, and two sprite bars are resized each
 * frame to show the progress and the full track. While pressed, Update turns the pointer's world x
 * into fill and reports it through onValue; onRelease fires once when the press ends or the object
 * is disabled. ExecuteInEditMode lets Update run in the editor as well, so edits to _fill move the
 * handle there too.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class ColliderSlider : MonoBehaviour {
  public float _fill;

  public float sliderBarRadius = 50;
  public Transform sliderBar;

  public float padding = 40;
  public SpriteRenderer progressBar;
  public SpriteRenderer backgroundBar;
  public BoxCollider2D boxCollider;

  bool pressed = false;
  Vector2 touchPosition;
  float touchOffsetFromSliderBar;

  public Action onRelease;
  public Action<float> onValue;

  public float fill {
    get {
      return _fill;
    }
    set {
      // The handle takes y and z from the collider's position and only x from fill; Mathf.Lerp
      // clamps, so a fill outside 0..1 is stored as given while the handle stops at an end.
      _fill = value;
      var position = boxCollider.transform.position;
      position.x = FillToWorld(value);
      sliderBar.position = position;
    }
  }
  public float fillInWorld {
    get {
      return FillToWorld(fill);
    }
    set {
      fill = WorldToFill(value);
    }
  }


  void UpdateProgressBar(SpriteRenderer bar, float fill) {
    var transform = bar.transform;
    var position = transform.position;
    var lossyScale = transform.lossyScale.x;

    var colliderRect = GetColliderRect();

    // The bar is inset by sliderBarRadius - padding per side; radius 50 and padding 40 on a
    // collider spanning 0..500 give a bar from 10 to 490, and fill 0.5 ends it at 250.
    var barStart = colliderRect.xMin + (sliderBarRadius - padding);
    var barEnd = colliderRect.xMax - (sliderBarRadius - padding);
    var barWorldEnd = Mathf.Lerp(barStart, barEnd, fill);

    position.x = (barStart + barWorldEnd) / 2;
    bar.transform.position = position;

    var size = bar.size;
    // Sprite size is in local units, so the world length is divided by the lossy x scale.
    size.x = (barWorldEnd - barStart) / lossyScale;
    bar.size = size;
  }

  float FillToWorld(float fill) {
    var colliderRect = GetColliderRect();
    // With a collider spanning 0..500 and radius 50, fill 0 maps to 50, 0.5 to 250 and 1 to 450;
    // InverseLerp clamps, so points past either end give 0 or 1.
    return Mathf.Lerp(colliderRect.xMin + sliderBarRadius, colliderRect.xMax - sliderBarRadius, fill);
  }
  float WorldToFill(float world) {
    var colliderRect = GetColliderRect();
    return Mathf.InverseLerp(colliderRect.xMin + sliderBarRadius, colliderRect.xMax - sliderBarRadius, world);
  }

  void OnMouseDown() {
    Debug.Log("OnMouseDown");
    touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    // Keeps the grab point's offset so the handle does not jump: grabbing 10 units right of its
    // centre keeps that gap while dragging, while a press farther than sliderBarRadius away zeroes
    // it and the handle's centre follows the pointer.
    touchOffsetFromSliderBar = touchPosition.x - fillInWorld;
    if(Mathf.Abs(touchOffsetFromSliderBar) > sliderBarRadius) {
      touchOffsetFromSliderBar = 0;
    }
    OnPress();
  }

  void OnMouseUp() {
    Debug.Log("OnMouseUp");
    OnRelease();
  }

  void OnPress() {
    pressed = true;
  }
  void OnRelease() {
    if (pressed) {
      pressed = false;
      if (onRelease != null) {
        onRelease();
      }
    }
  }

  void OnDisable() {
    //防止正在按下时自身disable，否则无法播放release效果。
    OnRelease();
  }

  Rect GetColliderRect() {
    // Axis-aligned world rect, sized by the collider size times the transform's lossy scale and
    // centred on the transform position shifted by the collider offset.
    var size = boxCollider.size * (Vector2)boxCollider.transform.lossyScale;
    var offset = boxCollider.offset;
    var position = boxCollider.transform.position;
    return new Rect(position.x - size.x / 2 + offset.x, position.y - size.y / 2 + offset.y, size.x, size.y);
  }

  void Update() {
    if (pressed) {
      var newTouchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
      fillInWorld = (newTouchPosition.x - touchOffsetFromSliderBar);
      if (onValue != null) {
        onValue(fill);
      }
    } else {
      // When idle, re-applies the serialized field so outside changes to _fill also move the
      // handle.
      fill = _fill;
    }

    UpdateProgressBar(progressBar, fill);
    UpdateProgressBar(backgroundBar, 1);
  }
}
