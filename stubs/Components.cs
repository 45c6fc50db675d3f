// Stand-in for Unity's renderers, animation, audio and UI components. There is no renderer and no
// sound device: these hold what the scripts set, and AudioSource records what would play.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AnimationClip : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Behaviour
    {
        Material instance;
        public Material material { get => instance ??= new Material(); set => instance = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer { }
    public class ParticleSystem : Component { }
    public class Canvas : Behaviour { }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();

        public void AddClip(AnimationClip clip, string newName) => states.Add(new AnimationState());
        public IEnumerator GetEnumerator() => states.GetEnumerator();

        internal override Component Clone()
        {
            var copy = (Animation)base.Clone();
            copy.states = states.Select(s => new AnimationState { speed = s.speed }).ToList();
            return copy;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayDelayed(float delay) => played.Add(clip);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour { }
}
