/*
 * Shows PrefMgr.StopDate as a long date in the StopDate text when the scene starts.
 */
using UnityEngine;

public class ScGameExpired : MonoBehaviour {
  void Start () {
    GameObject StopDateGo = GameObject.Find("StopDate");
    var stopDateGuiTxt = (GUIText) StopDateGo.guiText;
    stopDateGuiTxt.text = PrefMgr.StopDate.ToLongDateString();
  }

  void Update () {
  }
}
