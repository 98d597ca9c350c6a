// Small replacement of Antares.QRCode (QRCodeProcessor.Decode/DecodeFlipVertical/Encode), handed on to ZXing.Net.
// Pixels are Unity's Color32 arrays: Decode reads the rows in the order given, DecodeFlipVertical in reverse;
// Encode draws the code black on white into a new texture, rows bottom to top as Unity keeps them.
using System.Collections.Generic;
using UnityEngine;
using ZXing;
using ZXing.Common;

namespace Antares.QRCode
{
	public class Result
	{
		public string Text { get; private set; }

		internal Result(string text)
		{
			Text = text;
		}
	}

	public static class QRCodeProcessor
	{
		public static Result Decode(Color32[] pixels, int width, int height)
		{
			return Read(pixels, width, height, false);
		}

		public static Result DecodeFlipVertical(Color32[] pixels, int width, int height)
		{
			return Read(pixels, width, height, true);
		}

		static Result Read(Color32[] pixels, int width, int height, bool flip)
		{
			byte[] rgba = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
			{
				int row = flip ? height - 1 - y : y;
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[row * width + x];
					int i = (y * width + x) * 4;
					rgba[i] = c.r;
					rgba[i + 1] = c.g;
					rgba[i + 2] = c.b;
					rgba[i + 3] = c.a;
				}
			}
			BarcodeReaderGeneric reader = new BarcodeReaderGeneric();
			reader.Options.PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.QR_CODE };
			ZXing.Result result = reader.Decode(new RGBLuminanceSource(rgba, width, height, RGBLuminanceSource.BitmapFormat.RGBA32));
			return result == null ? null : new Result(result.Text);
		}

		public static Texture2D Encode(string content, int width, int height)
		{
			BarcodeWriterGeneric writer = new BarcodeWriterGeneric
			{
				Format = BarcodeFormat.QR_CODE,
				Options = new EncodingOptions { Width = width, Height = height, Margin = 1 }
			};
			BitMatrix matrix = writer.Encode(content);
			Color32 black = new Color32(0, 0, 0, 255), white = new Color32(255, 255, 255, 255);
			Color32[] pixels = new Color32[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
					pixels[y * width + x] = matrix[x * matrix.Width / width, (height - 1 - y) * matrix.Height / height] ? black : white;
			Texture2D texture = new Texture2D(width, height);
			texture.SetPixels32(pixels);
			texture.Apply();
			return texture;
		}
	}
}
