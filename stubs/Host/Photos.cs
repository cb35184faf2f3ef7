// Stand-in for the phone's photo handling in the app's Android service (NativeService.AdjustImageRotation):
// a picked or taken photo gets its EXIF rotation baked into the pixels (JPEG at quality 60, PNG as PNG),
// so that viewers that ignore the tag show it upright.
using SkiaSharp;

namespace FENVOVEL.Host;

public partial class HostNativeService
{
    private static void AdjustImageRotation(string filePath)
    {
        using var codec = SKCodec.Create(filePath);
        if (codec == null)
        {
            return;
        }
        var degrees = codec.EncodedOrigin switch
        {
            SKEncodedOrigin.RightTop => 90,
            SKEncodedOrigin.BottomRight => 180,
            SKEncodedOrigin.LeftBottom => 270,
            _ => 0
        };
        if (degrees == 0)
        {
            return;
        }
        using var original = SKBitmap.Decode(codec);
        var quarter = degrees != 180;
        using var rotated = new SKBitmap(quarter ? original.Height : original.Width, quarter ? original.Width : original.Height);
        using (var canvas = new SKCanvas(rotated))
        {
            canvas.Translate(rotated.Width / 2f, rotated.Height / 2f);
            canvas.RotateDegrees(degrees);
            canvas.Translate(-original.Width / 2f, -original.Height / 2f);
            canvas.DrawBitmap(original, 0, 0);
        }
        var format = codec.EncodedFormat == SKEncodedImageFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg;
        using var data = rotated.Encode(format, 60);
        File.WriteAllBytes(filePath, data.ToArray());
    }
}
