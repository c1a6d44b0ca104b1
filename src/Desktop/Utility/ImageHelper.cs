/*
 * Both methods scale an image by one factor so it fits inside a target box while keeping its
 * proportions. GetImageThumbnail draws into a new bitmap, and DrawThumbnail paints onto a caller's
 * Graphics at the box's top-left corner using the size from GetThumbnailSize. For example, a
 * 400x200 image in a 100x100 box gives scaleX 0.25 and scaleY 0.5, so 0.25 wins and the result is
 * 100x50.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FO.Desktop.Utility
{
	public static class ImageHelper
	{
		public static Bitmap GetImageThumbnail(Image origImg, int clipWidth, int clipHeight)
		{
			int origWidth = origImg.Width;
			int origHeight = origImg.Height;
			float scale = 0.0F;
			float scaleX = (float)clipWidth / origWidth;
			float scaleY = (float)clipHeight / origHeight;

			// The smaller factor is taken so that neither side overflows the box; on a tie either
			// factor gives the same result.
			if (scaleY < scaleX)
			{
				scale = scaleY;
			}
			else
			{
				scale = scaleX;
			}

			// The cast truncates toward zero. A very thin image could produce a zero dimension,
			// which the Bitmap constructor rejects, so each side is kept at least one pixel.
			int newWidth = System.Math.Max(1, (int)(origWidth * scale));
			int newHeight = System.Math.Max(1, (int)(origHeight * scale));


			// The caller owns the returned bitmap and must dispose it.
			Bitmap thumbBitmap = new Bitmap(newWidth, newHeight);
			using (Graphics g = Graphics.FromImage(thumbBitmap))
			{
				g.InterpolationMode = InterpolationMode.HighQualityBicubic;
				g.DrawImage(origImg, 0, 0, newWidth, newHeight);
			}
			return thumbBitmap;
		}

		public static void DrawThumbnail(Graphics g, Image origImg, RectangleF rcClip)
		{
			Size sz = GetThumbnailSize(origImg, rcClip);
			// The caller's interpolation mode is saved and restored, so the shared Graphics is
			// left as it was found.
			InterpolationMode mode = g.InterpolationMode;
			g.InterpolationMode = InterpolationMode.HighQualityBicubic;
			g.DrawImage(origImg, rcClip.X, rcClip.Y
					,sz.Width, sz.Height);
			g.InterpolationMode = mode;
		}

		public static Size GetThumbnailSize(Image origImg, RectangleF rcClip)
		{
			int origWidth = origImg.Width;
			int origHeight = origImg.Height;
			float scale = 0.0F;
			float scaleX = rcClip.Width/origWidth;
			float scaleY = rcClip.Height/origHeight;

			if (scaleY < scaleX)
			{
				scale = scaleY;
			}
			else
			{
				scale = scaleX;
			}

			// These sizes are truncated without the one-pixel floor used in GetImageThumbnail.
			int newWidth = (int)(origWidth * scale);
			int newHeight = (int)(origHeight * scale);
			return new Size(newWidth, newHeight);
		}
	}
}
