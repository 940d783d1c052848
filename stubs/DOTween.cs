// Stand-in for DOTween (DG.Tweening): DOShakePosition moves the transform at random within the strength for
// the duration, frame by frame, then puts it back.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            var shake = target.gameObject.AddComponent<Shake>();
            shake.duration = duration;
            shake.strength = strength;
            shake.fadeOut = fadeOut;
            shake.origin = target.localPosition;
            Debug.Log("Shake: " + target.name);
        }
    }

    class Shake : MonoBehaviour
    {
        public float duration, strength, elapsed;
        public bool fadeOut;
        public Vector3 origin;

        void Update()
        {
            elapsed += Time.deltaTime;
            if (elapsed >= duration)
            {
                transform.localPosition = origin;
                Destroy(this);
                return;
            }
            float s = fadeOut ? strength * (1 - elapsed / duration) : strength;
            transform.localPosition = origin + new Vector3(Random.Range(-s, s), Random.Range(-s, s), Random.Range(-s, s));
        }
    }
}
