// Stand-in for Unity's animation, rendering, particles, camera and audio components: they keep the state the game
// sets and reads; nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public Avatar avatar;

        public bool GetBool(string parameter) { bool v; return bools.TryGetValue(parameter, out v) && v; }
        public void SetBool(string parameter, bool value) { bools[parameter] = value; }
        public float GetFloat(string parameter) { float v; return floats.TryGetValue(parameter, out v) ? v : 0f; }
        public void SetFloat(string parameter, float value) { floats[parameter] = value; }

        internal override void OnCloned()
        {
            bools = new Dictionary<string, bool>(bools);
            floats = new Dictionary<string, float>(floats);
        }
    }

    public class RuntimeAnimatorController : Object { }

    public class Avatar : Object { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float emissionRate;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Host.ActiveObjects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }
    }

    public class Texture : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();

        internal override void OnCloned() { material = new Material { mainTexture = material.mainTexture }; }
    }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true here until Stop, with or without a clip. Unity's turns false when a
        /// clip that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
    }
}
