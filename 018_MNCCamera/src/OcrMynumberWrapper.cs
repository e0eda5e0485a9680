/*
 * Implements IOcrMynumber by forwarding each call unchanged to the static OcrMynumber methods, so
 * callers can depend on the interface and substitute another implementation.
 */
namespace MNCCamera
{
    public class OcrMynumberWrapper : IOcrMynumber
    {
        public int Init()
        {
            return OcrMynumber.Init();
        }
        public int Exit()
        {
            return OcrMynumber.Exit();
        }

        public int GetVersion(out int major, out int minor, out int patch)
        {
            return OcrMynumber.GetVersion(out major, out minor, out patch);
        }

        public int SetParameter(int key, string value)
        {
            return OcrMynumber.SetParameter(key, value);
        }

        public int GetParameter(int key, ref string value)
        {
            // The incoming value is ignored; it comes back as whatever the native buffer held.
            return OcrMynumber.GetParameter(key, ref value);
        }

        public int MynumberRead(byte[] image, int width, int height, ref string birth, ref string expiration, ref string security)
        {
            return OcrMynumber.MynumberRead(image, width, height, ref birth, ref expiration, ref security);
        }

    }
}
