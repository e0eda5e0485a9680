/*
 * Declares the OCR engine calls: start and stop, version, keyed string parameters, and reading
 * three text fields from an image.
 */
namespace MNCCamera
{
    public interface IOcrMynumber
    {
        int Init();
        int Exit();
        int GetVersion(out int major, out int minor, out int patch);
        int SetParameter(int key, string value);
        int GetParameter(int key, ref string value);
        int MynumberRead(byte[] image, int width, int height, ref string birth, ref string expiration, ref string security);
    }
}
