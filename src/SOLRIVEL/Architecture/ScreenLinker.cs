/*
 * Serializable holder that stores a ButtonState and calls the overridable hook that matches it;
 * the base hooks do nothing, so subclasses supply the behaviour.
 */
using UnityEngine;

namespace SOLRIVEL.Architecture {
    [System.Serializable]
    public class ScreenLinker {
        public ButtonState state;

        public void SetLinker(ButtonState newButtonState) {
            state = newButtonState;

            // The state is stored first; Disabled matches no case, so it is recorded without
            // calling any hook.
            switch (newButtonState) {
                case ButtonState.Selected: {
                        SetSelected();
                        break;
                    }
                case ButtonState.Show: {
                        SetShow();
                        break;
                    }
                case ButtonState.Unselected: {
                        SetUnselected();
                        break;
                    }
                case ButtonState.Hide: {
                        SetHide();
                        break;
                    }
            }
        }

        public virtual void SetSelected() {
        }

        public virtual void SetShow() {
        }

        public virtual void SetUnselected() {
        }

        public virtual void SetHide() {
        }
    }
}
