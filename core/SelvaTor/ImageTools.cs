/*
 * Image helpers built on System.Drawing. normalizeJPegImage shrinks any image to a 96x96 JPEG,
 * stepping the quality down until the encoded data fits under 100 KiB. ResizeImage draws an image
 * into a new bitmap, either at an exact size or scaled to fit while keeping its aspect ratio.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace SelvaTor
{
    public static class ImageTools
    {
        /// <summary>
        /// Returns the first installed encoder whose MIME type matches exactly, or null if none
        /// does.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int j;
            var encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                {
                    return encoders[j];
                }
            }
            return null;
        }

        public static byte[] normalizeJPegImage(byte[] imgdata)
        {
            var inputStream = new MemoryStream(imgdata);
            var tif = Image.FromStream(inputStream);
            // Aspect ratio is not preserved, so the output is always exactly 96x96 pixels.
            var smallImg = ResizeImage(tif, new Size(96, 96), false);
            var myImageCodecInfo = GetEncoderInfo("image/jpeg");
            // Tries quality 80, 70 and so on down to 10, which is eight attempts. It returns the
            // first encoding under 102400 bytes, or null if none fits.
            for (var myEncoderParameter = 80L; myEncoderParameter > 0; myEncoderParameter -= 10)
            {
                var ms = new MemoryStream();
                var myEncoderParameters = new EncoderParameters(1);
                myEncoderParameters.Param[0] =
                    new EncoderParameter(Encoder.Quality, myEncoderParameter);
                    smallImg.Save(ms, myImageCodecInfo, myEncoderParameters);

                if (ms.Length < (100*1024))
                {
                    return ms.ToArray();
                }
            }
            return null;
        }

        /// <summary>
        /// When the aspect ratio is kept, it scales by the smaller of the two ratios. For example,
        /// 200x100 into 96x96 gives ratios 0.48 and 0.96, so it uses 0.48 and yields 96x48.
        /// </summary>
        public static Image ResizeImage(Image image, Size size, bool preserveAspectRatio = true)
        {
            int newWidth;
            int newHeight;
            if (preserveAspectRatio)
            {
                var originalWidth = image.Width;
                var originalHeight = image.Height;
                var percentWidth = (float) size.Width/(float) originalWidth;
                var percentHeight = (float) size.Height/(float) originalHeight;
                var percent = percentHeight < percentWidth ? percentHeight : percentWidth;
                newWidth = (int) (originalWidth*percent);
                newHeight = (int) (originalHeight*percent);
            }
            else
            {
                newWidth = size.Width;
                newHeight = size.Height;
            }
            Image newImage = new Bitmap(newWidth, newHeight);
            using (var graphicsHandle = Graphics.FromImage(newImage))
            {
                graphicsHandle.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphicsHandle.DrawImage(image, 0, 0, newWidth, newHeight);
            }
            return newImage;
        }
    }
}
