/*
 * Selectable list button that tracks a ButtonState and mirrors it as a state string on its own
 * UIObject and the listed uiObjects. The two toggles choose the next state from the current one.
 * Each Set method stores the new state, adjusts whether the button is interactable where needed,
 * and pushes the matching string through Set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SOLRIVEL.Architecture {
    public class ScreenButton : MonoBehaviour {
        public Button selectionButton;
        public Text number;
        public Text id;

        public List<UIObject> uiObjects;

        public int height;
        public ButtonState buttonState;

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
        public UIObject uiObject { get { return GetComponent<UIObject>(); } }
        public LayoutElement layoutElement { get { return GetComponent<LayoutElement>(); } }

        public virtual void Fit() {
        }

        /// <summary>
        /// Selected and Unselected swap, Show becomes Selected, Hide is left as is, and Disabled is
        /// reapplied unchanged.
        /// </summary>
        public void SelectToggle() {
            switch (buttonState) {
                case ButtonState.Hide: {
                        break;
                    }
                case ButtonState.Selected: {
                        SetUnselected();
                        break;
                    }
                case ButtonState.Unselected: {
                        SetSelected();
                        break;
                    }
                case ButtonState.Show: {
                        SetSelected();
                        break;
                    }
                case ButtonState.Disabled: {
                        SetDisabled();
                        break;
                    }
            }
        }

        /// <summary>
        /// Hide becomes Show, and any visible state (Selected, Unselected, Show) becomes Hide;
        /// Disabled stays disabled.
        /// </summary>
        public void VisibilityToggle() {
            switch (buttonState) {
                case ButtonState.Hide: {
                        SetShow();
                        break;
                    }
                case ButtonState.Selected: {
                        SetHide();
                        break;
                    }
                case ButtonState.Unselected: {
                        SetHide();
                        break;
                    }
                case ButtonState.Show: {
                        SetHide();
                        break;
                    }
                case ButtonState.Disabled: {
                        SetDisabled();
                        break;
                    }
            }
        }

        /// <summary>
        /// The button's own UIObject is updated first, then each listed one; errors are swallowed
        /// so a missing component does not stop the rest.
        /// </summary>
        void Set(string state) {
            try { uiObject.SetState(state); } catch { }
            foreach (UIObject uiObject in uiObjects) {
                try { uiObject.SetState(state); } catch { }
            }
        }

        public virtual void SetSelected() {
            buttonState = ButtonState.Selected;
            Set("selected");
        }

        /// <summary>
        /// Show and Unselected push the same "in" string, but only Show makes the button
        /// interactable again.
        /// </summary>
        public virtual void SetShow() {
            buttonState = ButtonState.Show;
            try { selectionButton.interactable = true; } catch { }
            Set("in");
        }

        public virtual void SetUnselected() {
            buttonState = ButtonState.Unselected;
            Set("in");
        }

        /// <summary>
        /// Hide and Disabled both block clicks, but they push different state strings.
        /// </summary>
        public virtual void SetHide() {
            buttonState = ButtonState.Hide;
            try { selectionButton.interactable = false; } catch { }
            Set("out");
        }

        public virtual void SetDisabled() {
            buttonState = ButtonState.Disabled;
            try { selectionButton.interactable = false; } catch { }
            Set("disabled");
        }
    }
}
