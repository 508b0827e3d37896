/*
 * Builds a folding fan from slats at Start. The left and right ends are existing objects, and
 * alternating copies of the white and dark templates fill the gaps between them. Each slat gets a
 * higher sortingOrder than the one before, so later slats draw on top. Update rotates every slat
 * each frame to spread them evenly across angle, so changing angle opens or closes the fan.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class Fan : MonoBehaviour {
  public int bambooCount = 3;
  public AudioSource openSound;
  public AudioSource closeSound;
  public float angle;
  public Transform handlePivot;
  public SortingGroup left;
  public SortingGroup darkSide;
  public SortingGroup whiteSide;
  public SortingGroup right;

  public Transform[] bamboos;

  public void PlayOpenSound() {
    openSound.Play();
  }
  public void PlayCloseSound() {
    closeSound.Play();
  }

  void Start() {
    // bambooCount 3 gives 5 slats: index 0 is left, 4 is right, 1 and 3 are white copies and 2 is
    // a dark copy.
    bamboos = new Transform[bambooCount * 2 - 1];
    bamboos[0] = left.transform;
    left.sortingOrder = 0;
    bamboos[bambooCount * 2 - 2] = right.transform;
    right.sortingOrder = bamboos.Length - 1;//(bambooCount * 2 - 2) == (bamboos.Length - 1)
    for(var i = 1; i < bamboos.Length - 1; i ++) {
      SortingGroup newBamboo;
      if(i % 2 == 0) {
        newBamboo = Instantiate(darkSide);
      }else {
        newBamboo = Instantiate(whiteSide);
      }
      newBamboo.gameObject.SetActive(true);
      newBamboo.sortingOrder = i;
      newBamboo.transform.parent = handlePivot;
      // Copies go under handlePivot at its origin so their rotation turns about the pivot.
      newBamboo.transform.localPosition = Vector3.zero;
      bamboos[i] = newBamboo.transform;
    }
  }

  void Update() {
    var startAngle = angle / 2;
    // Spreads slats from angle/2 down to -angle/2, in steps of angle divided by the gaps between
    // slats.
    var deltaAngle = -angle / (bamboos.Length - 1);
    // With angle 120 and 5 slats, deltaAngle is -30, so the rotations are 60, 30, 0, -30 and -60.
    for(var i = 0; i < bamboos.Length; i ++) {
      bamboos[i].localRotation = Quaternion.Euler(0, 0, startAngle + deltaAngle * i);
    }
  }
}
