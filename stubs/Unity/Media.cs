// Stand-in for the Unity engine (UnityEngine): sound, animation and looks. Nothing is played or
// drawn; each records its state so it can be read back, and a sound's Play is logged.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        /// <summary>
        /// isPlaying stays true until Stop, since there is no clip to finish; in Unity it turns
        /// false once the clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play()
        {
            Debug.Log("AudioSource.Play " + name);
            isPlaying = true;
        }
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        public float speed = 1;
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;
        public float GetLayerWeight(int layerIndex) => layerWeights.TryGetValue(layerIndex, out float weight) ? weight : 0;
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor = new Color(0.5f, 0.5f, 0.5f);
        public static Material skybox;
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
