using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class Utilities : MonoBehaviour
{
  float _setShaderMixTimer = 0.0f;
  float _setShaderMixSpeed = 0.0f;
  float _setShaderMixFrom = 0.0f;
  float _setShaderMixTarget = 0.0f;
  bool _setShaderMix = false;
  GameObject _setShaderMixObj = null;

  void Update()
  {
    _SetShaderMix();
  }

  #region Util Functions
  /// <summary>
  /// Sets the tint opacity of an object.
  /// </summary>
  /// <param name="obj"> Object to set opacity on </param>
  /// <param name="newAlpha"> New opacity value </param>
  public static void SetTransparency(GameObject obj, float newAlpha)
  {
    if (obj == null) { return; }

    Color tintColor = obj.GetComponent<Renderer>().material.color;
    tintColor.a = newAlpha;
    obj.GetComponent<Renderer>().material.color = tintColor;
  }

  /// <summary>
  /// Pulses transparency of obj from 1.0f through fadeTo.
  /// </summary>
  /// <param name="obj"> Object to fade </param>
  /// <param name="time"> Time to fade </param>
  /// <param name="fadeTo"> Max alpha to hit </param>
  public static void PulseTransparency(GameObject obj, float time = 1.0f, float fadeTo = 1.0f)
  {
    iTween.FadeTo(obj, iTween.Hash("alpha", fadeTo, "time", time, "looptype", "pingPong"));
  }

  public static void ScalePress(GameObject obj, float percent = 130.0f)
  {
    // The object scales back from percent of its current size to its current size; 130 starts it
    // 30% larger.
    Vector3 grow = obj.transform.localScale * (percent / 100.0f);
    iTweenExtensions.ScaleFrom(obj, grow, 0.3f, 0.0f);
    // Clicks stay disabled for 0.2 s while the 0.3 s press scale plays.
    InputHandler4.TimedDisableClicks(0.2f);
  }

  public static void FlashButton(GameObject obj, float rampUpTime = 0.1f, float rampDownTime = 0.5f, float hiOpacity = 1.0f, float lowOpacity = 0.0f)
  {      
    // Stops any running tween on obj so the new flash does not overlap an earlier one.
    iTween.Stop(obj);
    iTweenExtensions.FadeTo(obj, hiOpacity, rampUpTime, 0.0f);
    // The fade down is delayed by rampUpTime so that it begins as the fade up finishes.
    iTweenExtensions.FadeTo(obj, lowOpacity, rampDownTime, rampUpTime);
  }

  /// <summary>
  /// Sets camera clipping planes
  /// </summary>
  /// <param name="minVal"> Clip min </param>
  /// <param name="maxVal"> Clip max </param>
  /// <param name="camera"> (optional) camera defaults to Camera.main </param>
  public static void SetCameraClipping(float minVal, float maxVal, Camera camera = null)
  {
    if (camera == null) { camera = Camera.main; }

    camera.nearClipPlane = minVal;
    camera.farClipPlane = maxVal;
  }

  /// <summary>
  /// Formats int with comma as thousands groups separator
  /// </summary>
  /// <param name="number"> Number to format </param>
  public static string AddComasToNumber(int number)
  {
    string formattedString = string.Empty;

    if (number >= 1000000)
    {
      // The thousands above the last three digits are grouped the same way, so 12345678 gives
      // "12,345,678"; negative numbers skip every branch and come back ungrouped.
      formattedString = AddComasToNumber(number / 1000) + "," + (number % 1000).ToString("000");
    }
    else if (number >= 100000)
    {
      formattedString = number.ToString().Substring(0, 3) + "," + 
        number.ToString().Substring(3);
    }
    else if (number >= 10000)
    {
      formattedString = number.ToString().Substring(0, 2) + "," + 
        number.ToString().Substring(2);
    }
    else if (number >= 1000)
    {
      formattedString = number.ToString().Substring(0, 1) + "," + 
        number.ToString().Substring(1);
    }
    else
    {
      formattedString = number.ToString();
    }

    return formattedString;
  }

  /// <summary>
  /// Function to compare whether or not two lists of any length/type contain the same data
  /// </summary>
  /// <returns> list1 and list2 are the same </returns>
  public static bool CompareLists<T>(List<T> list1, List<T> list2)
  {
    // Membership is checked one way only, so lists with the same count but different repeats can
    // still match: {a,a,b} against {a,b,b} returns true.
    if (list1.Count != list2.Count) { return false; }
    // Same list instance, so the element check is skipped.
    if (list1 == list2) { return true; }
    
    foreach (T obj in list1)
    {
      if (!list2.Contains(obj))
      {
        return false;
      }
    }

    return true;
  }

  public static void SetShaderMix(GameObject obj, float newMix)
  {
    if (obj == false) { return; }
    // Only materials whose shader name contains "diffusemix", in any case, are touched; others are
    // left unchanged.
    if (obj.GetComponent<Renderer>().material.shader.name.ToLower().Contains("diffusemix") == false) { return; }

    obj.GetComponent<Renderer>().material.SetFloat("_Mix", newMix);
  }

  public static void SetShaderMix(GameObject obj, float newMix, float speed)
  {
    if (obj == false) { return; }
    if (obj.GetComponent<Renderer>().material.shader.name.ToLower().Contains("diffusemix") == false) { return; }
    // Each timed blend adds its own Utilities component to obj, and that component's Update drives
    // the blend and then destroys it.
    Utilities tempMono = obj.AddComponent<Utilities>();
    tempMono._setShaderMix = true;
    tempMono._setShaderMixObj = obj;
    tempMono._setShaderMixSpeed = speed;
    tempMono._setShaderMixTarget = newMix;
    // The blend starts from the material's current "_Mix" value, so a blend started mid-way
    // continues from where it stands.
    tempMono._setShaderMixFrom = obj.GetComponent<Renderer>().material.GetFloat("_Mix");
  }

  public void StartIdle()
  {
    MenuSystem.SetState("Empty_MenuState");
  }

  /// <summary>
  /// Fades obj to 0.0f over time in seconds
  /// </summary>
  /// <param name="obj"> Fade this </param>
  /// <param name="time"> Fade for this long </param>
  /// <param name="delay"> (Optional) Wait for how long before fading </param>
  public void FadeDeactivate(GameObject obj, float time, float delay = 0.0f)
  {
    if (obj == null) { return; }
    StartCoroutine(_FadeDeactivate(obj, time, delay));
  }

  public void TimedDeactivate(GameObject obj, float delay)
  {
    if (obj == null) { return; }
    StartCoroutine(_TimedDeactivate(obj, delay));
  }

  public static bool IsInLayerMask(GameObject obj, LayerMask layerMask)
  {
    // Bit for obj's layer; layer 8 gives 256.
    int layerBit = 1 << obj.layer;
    if ((layerMask.value & layerBit) > 0) { return true; }

    return false;
  }
  #endregion

  #region Logic Functions
  IEnumerator _FadeDeactivate(GameObject obj, float time, float delay)
  {
    iTweenExtensions.FadeTo(obj, 0.0f, time, delay);
    // Waits for the delay plus the fade, so the object is hidden once its fade finishes.
    yield return new WaitForSeconds(delay + time);
    obj.SetActive(false);
    // Only this Utilities component is removed, and obj stays alive while inactive.
    Destroy(this);
    yield break;
  }

  IEnumerator _TimedDeactivate(GameObject obj, float delay)
  {
    yield return new WaitForSeconds(delay);
    obj.SetActive(false);
    Destroy(this);
    yield break;
  }

  void _SetShaderMix()
  {
    if (!_setShaderMix) { return; }

    // Speed is in blend cycles per second: with speed 2 the blend completes after about half a
    // second, since the timer runs from 0 to 1.
    _setShaderMixTimer += Time.deltaTime * _setShaderMixSpeed;

    // Past 1 the exact target is written once, so the last value never overshoots or stops short
    // by a frame's step.
    if (_setShaderMixTimer > 1.0f)
    {
      SetShaderMix(_setShaderMixObj, _setShaderMixTarget);
      // Clears the blend state before the component destroys itself, so nothing carries over if
      // Update runs again on this instance.
      _setShaderMixTimer = _setShaderMixSpeed = _setShaderMixTarget = _setShaderMixFrom = 0.0f;
      _setShaderMix = false;
      _setShaderMixObj = null;
      Destroy(this);
      return;
    }

    float interp = Mathf.Lerp(_setShaderMixFrom, _setShaderMixTarget, _setShaderMixTimer);
    SetShaderMix(_setShaderMixObj, interp);
  }

  void BlankFunction()
  {
  }
  #endregion
}
