/*
 * Unity demo that shows one of the textures in testImages, lets the user pick another with a row
 * of buttons, and decodes the QR code in it with QRCodeProcessor. Its state is current, the
 * selected index, and _decodedString, the text shown under the image. OnGUI redraws everything
 * from these two on each GUI event.
 */
using UnityEngine;
using Antares.QRCode;

public class QRCodeDemo2 : MonoBehaviour
{
    private string _decodedString = string.Empty;
    private int current;

    /// <summary>
    /// Must be assigned and non-empty, because OnGUI reads testImages[current] before any check.
    /// </summary>
    public Texture2D[] testImages;

    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(10, 10, Screen.width - 20, Screen.height - 20));
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(testImages[current], GUILayout.Width(512), GUILayout.Height(512));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();


        GUILayout.BeginHorizontal();

        for (int i = 0; i < testImages.Length; i++)
        {
            // Tints the selected button cyan; the color is reset after the loop so later controls
            // draw white.
            GUI.color = i == current ? Color.cyan : Color.white;

            if (GUILayout.Button(testImages[i].name))
            {
                current = i;
                // Clears the old result so that text decoded from another image is not shown.
                _decodedString = string.Empty;
            }
        }

        GUI.color = Color.white;
        GUILayout.EndHorizontal();

        GUILayout.Space(10);

        if (GUILayout.Button("Decode"))
        {
            // GetPixels32 needs a texture imported as readable; the decoder takes the pixel array
            // together with its width and height.
            Color32[] pixels = testImages[current].GetPixels32();
            int width = testImages[current].width;
            int height = testImages[current].height;

            Result result = QRCodeProcessor.Decode(pixels, width, height);

            if (result != null)
            {
                _decodedString = result.Text;
            }
            else
            {
                // A null result means the decoder read no code from the image.
                _decodedString = "Error while reading QRCode Image!";
            }
        }

        if (GUILayout.Button("Decode Flip Vertical"))
        {
            Color32[] pixels = testImages[current].GetPixels32();
            int width = testImages[current].width;
            int height = testImages[current].height;

            // Same pixels, width and height as above, passed to DecodeFlipVertical instead.
            Result result = QRCodeProcessor.DecodeFlipVertical(pixels, width, height);

            if (result != null)
            {
                _decodedString = result.Text;
            }
            else
            {
                _decodedString = "Error while reading QRCode Image!";
            }
        }


        GUILayout.Space(10);
        GUILayout.Label("Decoded text:");
        GUILayout.Label(_decodedString);

        GUILayout.EndArea();
    }
}
