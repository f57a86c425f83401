// Stand-in for UnityEngine.UI's graphics and UnityEngine.Video's player.
using UnityEngine;

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text;
    }
}

namespace UnityEngine.Video
{
    /// <summary>No video is decoded: Play marks the player playing and prints a line.</summary>
    public class VideoPlayer : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Debug.Log(name + " plays");
        }
    }
}
