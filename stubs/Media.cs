// Stand-in for the Unity engine's audio, animation, physics and rendering parts and its Inspector
// attributes (not the engine itself). The devices print one line each instead of playing.
using System;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound: " + clip.name);
    }

    public class Animator : Component
    {
        public void SetTrigger(string name) => Console.WriteLine("Animator trigger: " + name);
    }

    public class Rigidbody : Component { public float mass; }
    public class BoxCollider : Component { }
    public class Renderer : Component { public Material material; }
    public class Material : Object { public Color color; }

    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
}
