// Stand-in for the phone-gallery screenshot plug-in: SaveScreenshot writes the captured (blank)
// screen as a PPM picture to DATA/album/name.type, logs it and raises OnScreenshotTaken.
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class ScreenshotManager
{
    public static event Action<Texture2D> OnScreenshotTaken;

    public static void SaveScreenshot(string fileName, string albumName, string fileType, Rect screenArea)
    {
        var image = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        image.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        var path = Path.Combine(Engine.DataPath, albumName, fileName + "." + fileType);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (var file = File.Create(path))
        {
            file.Write(Encoding.ASCII.GetBytes($"P6 {image.width} {image.height} 255\n"));
            file.Write(new byte[image.width * image.height * 3]);
        }
        Debug.Log("Screenshot saved to " + path);
        OnScreenshotTaken?.Invoke(image);
    }
}
