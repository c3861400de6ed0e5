// Stand-in for DOTween (DG.Tweening.Core): DOTweenComponent, the hidden "[DOTween]" object's
// component that advances every tween once a frame on scaled time.
using UnityEngine;

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        /// How many tweens are alive (for the host's dump).
        public int tweens { get { return DOTween.Count(); } }

        void Update() { DOTween.Update(Time.deltaTime); }
    }
}
