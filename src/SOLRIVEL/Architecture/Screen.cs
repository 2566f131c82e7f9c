/*
 * Base UI screen that groups UIObjects and child Screens into active and inactive lists.
 * SetElements drives a transition. It pushes "in" or "out" to its UIObjects and its own UIObject,
 * recurses into child screens, applies the camera when activating, and then calls the Activate or
 * Deactivate hook. Activating touches only the active lists, while deactivating touches both.
 * AdjustList resizes a parent's children to a target count from a prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SOLRIVEL.Architecture {
    public class Screen : MonoBehaviour {
        public Button controlButton;
        public bool applyCamera;
        public CameraData cameraData;
        public List<UIObject> activeUIObjects;
        public List<UIObject> inactiveUIObjects;
        public List<Screen> activeScreens;
        public List<Screen> inactiveScreens;

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
        public Canvas canvas { get { return GetComponent<Canvas>(); } }

        public UIObject uiObject { get { return GetComponent<UIObject>(); } }
        /// <summary>
        /// Builds a new list on every call, with active entries before inactive ones.
        /// </summary>
        public List<UIObject> allUIObjects { get { List<UIObject> result = new List<UIObject>(); result.AddRange(activeUIObjects); result.AddRange(inactiveUIObjects); return result; } }
        public List<Screen> allScreens { get { List<Screen> result = new List<Screen>(); result.AddRange(activeScreens); result.AddRange(inactiveScreens); return result; } }

        /// <summary>
        /// Removes children from the front and appends new prefab copies at the end; 5 children
        /// with target 3 loses the first two. An entry is null for any child lacking a T component.
        /// </summary>
        public static List<T> AdjustList<T>(T prefab, Transform parent, int target) where T : MonoBehaviour {
            while (parent.childCount > target) {
                Transform child = parent.GetChild(0);
                // Destroy takes effect at frame end, so detaching is what makes childCount drop
                // and lets this loop end.
                child.SetParent(null);
                Destroy(child.gameObject);
            }

            while (parent.childCount < target) {
                Transform child = Instantiate(prefab.gameObject).transform;
                child.SetParent(parent);
                child.gameObject.ResetLocalTransforms();
            }

            List<T> result = new List<T>();
            for (int i = 0; i < parent.childCount; i++) {
                result.Add(parent.GetChild(i).GetComponent<T>());
            }

            return result;
        }

        public virtual void SetElements(bool activating, params Object[] list) {
            string state = activating == true ? "in" : "out";

            List<UIObject> uiObjects = new List<UIObject>();
            List<Screen> screens = new List<Screen>();

            if (activating == true) {
                // This screen's own UIObject goes last, after the listed ones.
                uiObjects.AddRange(activeUIObjects); uiObjects.Add(uiObject);
                screens = activeScreens;
            } else {
                uiObjects.AddRange(allUIObjects); uiObjects.Add(uiObject);
                screens = allScreens;
            }

            foreach (UIObject uiObject in uiObjects) {
                // One failing or missing UIObject is skipped without stopping the others.
                try { uiObject.SetState(state); } catch { }
            }

            foreach (Screen screen in screens) {
                try {
                    screen.SetElements(activating, list);
                } catch {

                }
            }

            // Child screens are processed before this screen's own camera and Activate or
            // Deactivate hook run.
            if (activating == true) {
                if (applyCamera == true) {
                    try { cameraData.ApplyInput(); } catch { }
                }
                Activate(list);
            } else {
                Deactivate(list);
            }

            try { Input_Touch.UpdateCanvasList(); } catch { }
        }

        public virtual void Activate(params Object[] list) {
        }

        public virtual void Deactivate(params Object[] list) {
        }

        /// <summary>
        /// Returns the first screen castable to T, checking active screens before inactive ones, or
        /// null if none matches.
        /// </summary>
        public T GetScreen<T>() where T : class {
            foreach (Screen screen in allScreens) {
                if (screen as T != null) { return (screen as T); }
            }

            return null;
        }
    }
}
