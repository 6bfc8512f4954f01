// Plain stand-in for the Unity engine: sprites, audio, colliders and the attributes the game's scripts carry (no behaviour).
using System;

namespace UnityEngine
{
    /// <summary>
    /// A blank placeholder: the game's art is not shipped.
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>
    /// Plays nothing; keeps whether it plays, its volume (0..1) and its time.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private float _volume = 1;

        public bool isPlaying { get; private set; }
        public float time { get; set; }

        public float volume
        {
            get { return _volume; }
            set { _volume = Mathf.Clamp01(value); }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute()
        {
        }

        public SpaceAttribute(float height)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class TextAreaAttribute : Attribute
    {
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    public class ExecuteInEditMode : Attribute
    {
    }
}
