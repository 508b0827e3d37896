/*
 * Animates a word flying into a target label. playShow shows a word through the "text_show"
 * animation. playFit detaches the source word's text centre, spawns a trail particle there and
 * builds a three-point Bezier curve to the label. Update, enabled by playFit, moves and aims the
 * particle along that curve over textFlyTime - textFitTime seconds. It then disables itself and
 * plays the fit animation, the burst and the sound.
 */
using UnityEngine;
using System;

public class TargetText : MonoBehaviour {
  public TextMesh label;
  public TextMesh pinyinLabel;
  public float textFlyTime;
  public float textFlyTimeRemain;
  public Animator textAnimation;
  public ParticleSystem fitParticlePrefab;
  public ParticleSystem fitParticle;
  public Vector2[] bezierPath;
  public ParticleSystem fitBurstPrefab;
  public AudioSource fitBurstSound;

  string nextWord;

  public Action getNextTarget;
  public const float textFitTime = 0.8f;

  /// <summary>
  /// De Casteljau: neighbouring points are lerped until one is left; with three points t=0 gives
  /// the source, t=1 the label, and values between trace a quadratic arc.
  /// </summary>
  public Vector2 SampleBezierPath(float t) {
    var path = bezierPath;
    while(path.Length > 1) {
      var newPath = new Vector2[path.Length - 1];
      for(var i = 0; i < path.Length - 1; i ++) {
        newPath[i] = Vector2.Lerp(path[i], path[i + 1], t);
      }
      path = newPath;
    }
    return path[0];
  }

  public void playShow(string word) {
    label.gameObject.SetActive(true);
    label.text = word;
    textAnimation.Play("text_show");
  }

  public void OnShowNextWord() {
    getNextTarget();
  }

  public void playFit(WordObject word) {
    enabled = true;
    var fromPosition = word.textCenter;
    fromPosition.parent = null;
    var bezierPathSource = (Vector2)fromPosition.position;
    // The flight excludes textFitTime; textFlyTime 2 leaves 1.2 s of flight.
    textFlyTimeRemain = textFlyTime - textFitTime;
    pinyinLabel.text = word.character.pinyinString;
    var bezierPathDest = (Vector2)label.transform.position;
    var bezierPathDirection = bezierPathDest - bezierPathSource;
    var bezierPathAngle = Mathf.Atan2(bezierPathDirection.y, bezierPathDirection.x) * Mathf.Rad2Deg;
    fitParticle = Instantiate(fitParticlePrefab, bezierPathSource, Quaternion.Euler(0, 0, bezierPathAngle));

    // The source position was read into bezierPathSource above, before this object is destroyed.
    Destroy(fromPosition.gameObject);

    bezierPath = new [] {
      bezierPathSource,
      new Vector2(bezierPathSource.x + Mathf.Sign(bezierPathSource.x - bezierPathDest.x) * 100, bezierPathDest.y + 200),
      bezierPathDest,
    };
  }

  void Update() {
    textFlyTimeRemain -= Time.deltaTime;
    // t rises from 0 to 1 as the remaining time falls; Vector2.Lerp clamps t, so an overshoot on
    // the last frame lands exactly on the label.
    var t = 1f - textFlyTimeRemain / (textFlyTime - textFitTime);
    var position = SampleBezierPath(t);
    var direction = (Vector2)label.transform.position - position;
    var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
    fitParticle.transform.position = position;
    fitParticle.transform.rotation = Quaternion.Euler(0, 0, angle);
    if (textFlyTimeRemain <= 0) {
      enabled = false;
      pinyinLabel.gameObject.SetActive(false);
      textAnimation.Play("FitWordTarget", 0, 0f);

      // Only emission stops, so particles already in flight finish naturally.
      fitParticle.Stop(true, ParticleSystemStopBehavior.StopEmitting);
      fitParticle.GetComponent<Animator>().Play("FitAfterBurst");
      Instantiate(fitBurstPrefab, (Vector2)label.transform.position, Quaternion.identity);
      fitBurstSound.Play();
    }
  }
}
