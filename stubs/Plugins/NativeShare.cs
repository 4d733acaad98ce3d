// Stand-in for the NativeShare plugin (the phone's share sheet), used to run the game's scripts off the
// engine: sharing logs the text and the image, and fails when the image file is missing.
using System.IO;
using UnityEngine;

public class NativeShare : MonoBehaviour
{
    // Host: what was shared last since Reset.
    public static string LastText, LastImagePath;

    static NativeShare() { EngineLoop.Resetting += () => LastText = LastImagePath = null; }

    public void Share(string text, string imagePath, string url, string subject)
    {
        var image = new FileInfo(imagePath);
        if (!image.Exists) throw new FileNotFoundException("NativeShare: no image to share at " + imagePath, imagePath);
        Debug.Log("NativeShare: \"" + text + "\" with " + imagePath + " (" + image.Length + " bytes)");
        LastText = text;
        LastImagePath = imagePath;
    }
}
