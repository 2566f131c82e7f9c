/*
 * Defines XML-serializable animation data for UI objects. A UIObjectKeyFrame captures one pose
 * (position, rotation, scale, anchors, pivot), a color and an ease type. A UIObjectState groups an
 * ordered list of keyframes with timing, repeat, callback and gizmo settings. Keyframes can be
 * built from a RectTransform, a plain Transform or another keyframe. UIObjectState's copy
 * constructor copies each key through the keyframe copy constructor, so the copy's keyframes are
 * separate objects. UpdateKeys renumbers the keys so that each index matches the key's list
 * position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using System.Xml;
using System.Xml.Serialization;

namespace SOLRIVEL
{
    [System.Serializable]
    [XmlRoot("uiobjectkeyframe")]
    public class UIObjectKeyFrame
    {
        public enum EaseType
        {
            Lerp,
            Hermite,
            Sinerp,
            Coserp,
            Berp,
            Bounce
        }

        [XmlElement] public int index;  // create a index for tweening
        [XmlElement] public float duration; // duration of this keyframe

        [XmlElement] public string name = string.Empty;
        [XmlElement] public bool foldout = false;   // foldout in inspector
        [XmlElement] public EaseType ease;  // types of easing lerping, bounce, etc.

        [XmlElement] public bool enable_position = true;   // use position transforms of keyframe
        [XmlElement] public bool enable_rotation = true;   // use rotation transforms of keyframe
        [XmlElement] public bool enable_scale = true;   // use scale transforms of keyframe

        /// <summary>
        /// Rotation and eulerrotation are stored separately, and nothing here keeps them in sync.
        /// The RectTransform and Transform constructors take rotation from the world rotation but
        /// take eulerrotation from the local Euler angles.
        /// </summary>
        [XmlElement] public Vector3 position = Vector3.zero;
        [XmlElement] public Quaternion rotation = Quaternion.identity;
        [XmlElement] public Vector3 eulerrotation = Vector3.zero;
        [XmlElement] public Vector3 scale = Vector3.one;

        /// <summary>
        /// Only the RectTransform constructor and the copy constructor fill anchors and pivot. A
        /// keyframe built from a plain Transform leaves them at zero.
        /// </summary>
        [XmlElement] public Vector2 anchormin = Vector2.zero;
        [XmlElement] public Vector2 anchormax = Vector2.zero;
        [XmlElement] public Vector2 pivot = Vector2.zero;

        [XmlElement] public bool enable_color = true;   // use color transforms of keyframe
        [XmlElement] public Color color = Color.white;

        public UIObjectKeyFrame()
        {
            
        }

        /// <summary>
        /// Copies every field of the source, including ease and enable_color, and gives a keyframe
        /// with the same values.
        /// </summary>
        public UIObjectKeyFrame(UIObjectKeyFrame source)
        {
            name = source.name;
            index = source.index;
            duration = source.duration;
            foldout = source.foldout;
            enable_position = source.enable_position;
            enable_rotation = source.enable_rotation;
            enable_scale = source.enable_scale;
            position = new Vector3(source.position.x, source.position.y, source.position.z);
            rotation = new Quaternion(source.rotation.x, source.rotation.y, source.rotation.z, source.rotation.w);
            eulerrotation = new Vector3(source.eulerrotation.x, source.eulerrotation.y, source.eulerrotation.z);
            scale = new Vector3(source.scale.x, source.scale.y, source.scale.z);
            anchormin = new Vector2(source.anchormin.x, source.anchormin.y);
            anchormax = new Vector2(source.anchormax.x, source.anchormax.y);
            pivot = new Vector2(source.pivot.x, source.pivot.y);
            enable_color = source.enable_color;
            color = new Color(source.color.r, source.color.g, source.color.b, source.color.a);
            ease = source.ease;
        }

        /// <summary>
        /// Captures a UI element's pose. Position comes from anchoredPosition, rotation is the
        /// world rotation, and angles and scale are local. An index of -1 marks a key that
        /// UpdateKeys has not yet numbered. The enable_* flags and color keep their field defaults:
        /// all enabled and white.
        /// </summary>
        public UIObjectKeyFrame(RectTransform source)
        {
            name = source.name;
            index = -1;
            duration = 1.0f;
            foldout = false;
            // The two-argument Vector3 constructor sets z to 0, so an anchoredPosition of (10, 20)
            // is stored as (10, 20, 0).
            position = new Vector3(source.anchoredPosition.x, source.anchoredPosition.y);
            rotation = new Quaternion(source.rotation.x, source.rotation.y, source.rotation.z, source.rotation.w);
            eulerrotation = new Vector3(source.localEulerAngles.x, source.localEulerAngles.y, source.localEulerAngles.z);
            scale = new Vector3(source.localScale.x, source.localScale.y, source.localScale.z);
            anchormin = new Vector2(source.anchorMin.x, source.anchorMin.y);
            anchormax = new Vector2(source.anchorMax.x, source.anchorMax.y);
            pivot = new Vector2(source.pivot.x, source.pivot.y);
        }

        /// <summary>
        /// Position here is the world position, unlike the anchored position used by the
        /// RectTransform overload. A message is logged on each call.
        /// </summary>
        public UIObjectKeyFrame(Transform source)
        {
            Debug.Log("UIObjectKeyFrame(Transform source)");
            name = source.name;
            index = -1;
            duration = 1.0f;
            foldout = false;
            position = new Vector3(source.position.x, source.position.y, source.position.z);
            rotation = new Quaternion(source.rotation.x, source.rotation.y, source.rotation.z, source.rotation.w);
            eulerrotation = new Vector3(source.localEulerAngles.x, source.localEulerAngles.y, source.localEulerAngles.z);
            scale = new Vector3(source.localScale.x, source.localScale.y, source.localScale.z);
        }
    }

    [System.Serializable]
    [XmlRoot("uiobjectstate")]
    public class UIObjectState
    {
        public enum RepeatType
        {
            None,
            Loop,
            PingPong
        }

        [XmlElement]  public string name = string.Empty;
        [XmlElement] public int namehash;
        [XmlElement] public bool foldout = false;
        /// <summary>
        /// Duration and speed default to 1, and the parameterless constructor also sets the name to
        /// new_state.
        /// </summary>
        [XmlElement] public float duration = 1.0f;
        [XmlElement] public float speed = 1.0f;
        [XmlElement] public RepeatType repeat;
        [XmlElement] public bool recursive;
        [XmlElement] public bool relative;
        [XmlElement] public bool use_parent_rotation;
        [XmlElement] public bool keysfoldout;
        [XmlElement] public List<UIObjectKeyFrame> keys = new List<UIObjectKeyFrame>();

        [XmlElement] public bool enable_callback;
        /// <summary>
        /// The target object is not serialized. After reading XML, callback_target_obj is null and
        /// only callback_target_name holds the target.
        /// </summary>
        [XmlIgnore] public GameObject callback_target_obj;
        [XmlElement] public string callback_target_name = string.Empty;
        [XmlElement] public string callback_function = string.Empty;
        [XmlElement] public string callback_args = string.Empty;

        [XmlElement] public bool show_gizmo;
        [XmlElement] public Color gizmo_color = Color.cyan;
        [XmlElement] public float gizmo_arrowsize = 20.0f;

        public UIObjectState()
        {
            name = "new_state";
            duration = 1.0f;
        }

        /// <summary>
        /// Builds a new key list and copies each source key into a new keyframe, so editing the
        /// copy's keys leaves the source's keys unchanged.
        /// </summary>
        public UIObjectState(UIObjectState source)
        {
            name = source.name;
            namehash = source.namehash;
            foldout = source.foldout;
            duration = source.duration;
            speed = source.speed;
            repeat = source.repeat;
            recursive = source.recursive;
            relative = source.relative;
            use_parent_rotation = source.use_parent_rotation;
            keysfoldout = source.keysfoldout;
            keys = new List<UIObjectKeyFrame>();

            for (int i = 0; i < source.keys.Count; ++i)
            {
                keys.Add(new UIObjectKeyFrame(source.keys[i]));
            }
            
            show_gizmo = source.show_gizmo;
            gizmo_color = source.gizmo_color;
        }

        // store indexes as int values within class but give the user some feedback to show the indexes
        public void UpdateKeys()
        {
            // Each key's index becomes its list position, and its name becomes that number as
            // text. For example, after keys a, b, c are reordered to c, a, b, they read 0, 1, 2
            // again. Any custom key name is overwritten.
            for (int i = 0; i < keys.Count; ++i)
            {
                keys[i].index = i;
                keys[i].name = keys[i].index.ToString();
            }
        }
    }
}
