/*
 * Screen that raises OnOverlayClose on every deactivation; the catch also absorbs the null-invoke
 * error when nothing is subscribed.
 */
using UnityEngine;

namespace SOLRIVEL.Architecture {
    public class OverlayScreen : Screen {
        public delegate void OverlayCloseEvent();

        public event OverlayScreen.OverlayCloseEvent OnOverlayClose;

        public override void Deactivate(params Object[] list) {
            try { OnOverlayClose.Invoke(); } catch {  }
            base.Deactivate(list);
        }
    }
}
