/*
 * Turns image bytes into a 96×96 JPEG under 102400 bytes. ResizeImage scales the picture,
 * GetEncoderInfo finds the JPEG encoder, and the quality is lowered step by step until the output
 * fits.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Drawing.Drawing2D;

namespace BelneZo
{
    public static class ImageTools
    {
        /// <summary>
        /// Scans the installed encoders in order and returns the first whose MIME type matches
        /// exactly (ordinal, case-sensitive), or null when none does.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        } 

        public static Byte[] normalizeJPegImage(Byte[] imgdata)
        {
            // With aspect ratio off, every input is stretched to exactly 96×96, so a 400×200
            // picture is distorted rather than letterboxed.
            Image resized = ResizeImage(Image.FromStream(new MemoryStream(imgdata)), new Size(96, 96), false);
            ImageCodecInfo pngEncoder = ImageTools.GetEncoderInfo("image/jpeg");
            
            // Tries quality 80, 70, …, 10 and returns the first encoding below 102400 bytes; if
            // even quality 10 is too large, the method returns null.
            for (long j = 80; j > 0; j -= 10)
            {
                MemoryStream memStream = new MemoryStream();
                EncoderParameters myEncoderParameters = new EncoderParameters(1);
                myEncoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, j);
                resized.Save(memStream, pngEncoder, myEncoderParameters);
                if (memStream.Length < 102400)
                {
                    return memStream.ToArray();
                }
            }
            return null;
        }

        public static Image ResizeImage(Image image, Size size, bool preserveAspectRatio = true)
        {
            int newWidth;
            int newHeight;
            if (preserveAspectRatio)
            {
                int originalWidth = image.Width;
                int originalHeight = image.Height;
                float percentWidth = (float)size.Width / (float)originalWidth;
                float percentHeight = (float)size.Height / (float)originalHeight;
                // The smaller ratio keeps the whole image inside the box: 400×200 into 96×96 gives
                // ratios 0.24 and 0.48, so 0.24 yields 96×48, with the int casts truncating.
                float percent = percentHeight < percentWidth ? percentHeight : percentWidth;
                newWidth = (int)(originalWidth * percent);
                newHeight = (int)(originalHeight * percent);
            }
            else
            {
                newWidth = size.Width;
                newHeight = size.Height;
            }
            Image newImage = new Bitmap(newWidth, newHeight);
            using (Graphics graphicsHandle = Graphics.FromImage(newImage))
            {
                graphicsHandle.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphicsHandle.DrawImage(image, 0, 0, newWidth, newHeight);
            }
            return newImage;
        }
    }
}
