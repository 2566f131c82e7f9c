/*
 * Screen moved to the front on activation; only SetSelected activates its elements, and the other
 * three states deactivate them.
 */
using UnityEngine;

namespace SOLRIVEL.Architecture {
    public class ScreenPopout : Screen {
        public override void Activate(params Object[] list) {
            // Unity UI draws later siblings over earlier ones, so the last sibling renders on top.
            transform.SetAsLastSibling();
            base.Activate(list);
        }

        public virtual void SetSelected() {
            SetElements(true);
        }

        public virtual void SetShow() {
            SetElements(false);
        }

        public virtual void SetUnselected() {
            SetElements(false);
        }

        public virtual void SetHide() {
            SetElements(false);
        }
    }
}
