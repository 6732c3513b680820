/*
 * Jitters the object in x and z by up to 0.2 times nervous per physics step, leaving y unchanged.
 */
using System;
using UnityEngine;

public class ScIntroLuciole : MonoBehaviour
{

  // the higher the more nervous you are
  public float nervous = 0.8f;

  void Start()
  {
  }

  void FixedUpdate()
  {
    Vector3 p = transform.localPosition;
    p.x += nervous * UnityEngine.Random.Range(-0.2f, 0.2f);
    p.z += nervous * UnityEngine.Random.Range(-0.2f, 0.2f);
    transform.localPosition = p;
  }
}
