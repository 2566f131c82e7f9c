/*
 * Gathers device and graphics details into a set of named fields, can capture a screenshot, and
 * posts both as a web form to m_url. TakeReport is the entry point. It destroys any earlier
 * screenshot and refills the fields. It then starts CaptureScreen, which chains into SubmitReport,
 * or starts SubmitReport directly. m_image is shared between these steps: CaptureScreen sets it,
 * SubmitReport attaches it when it is non-null, and the next TakeReport destroys it. The upload
 * result is only written to the log.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Text;

public class BugReport : MonoBehaviour {
    public Texture2D m_image;
    public string m_url = string.Empty;
    public string m_authUser = string.Empty;
    public string m_authPassword = string.Empty;
    public bool m_takeScreenshot = true;
    public string m_imageFieldName = "userfile";
    /// <summary>
    /// Prefix for the uploaded image name; Start replaces an empty value with the product name.
    /// </summary>
    public string m_imageFilename = string.Empty;

    [XmlProperty]
    public XmlProperty fields = new XmlProperty();

    [ContextMenu("Help")]
    void Context_Help() { HelpSystem.OpenURL(GetType().Name); }

    void Start() {
        // Only an empty value is replaced, so a name set in the inspector is kept.
        if (m_imageFilename == string.Empty) {
            m_imageFilename = Application.productName;
        }
    }

    /// <summary>
    /// Writes each value under a fixed key, converting non-string values with ToString because the
    /// fields hold strings; later calls overwrite these same keys.
    /// </summary>
    void GetDeviceInformation() {
        fields["deviceModel"] = SystemInfo.deviceModel;
        fields["deviceName"] = SystemInfo.deviceName;
        fields["deviceType"] = SystemInfo.deviceType.ToString();
        fields["deviceUniqueIdentifier"] = SystemInfo.deviceUniqueIdentifier;
        fields["graphicsDeviceID"] = SystemInfo.graphicsDeviceID.ToString();
        fields["graphicsDeviceName"] = SystemInfo.graphicsDeviceName;
        fields["graphicsDeviceType"] = SystemInfo.graphicsDeviceType.ToString();
        fields["graphicsDeviceVendor"] = SystemInfo.graphicsDeviceVendor;
        fields["graphicsDeviceVendorID"] = SystemInfo.graphicsDeviceVendorID.ToString();
        fields["graphicsDeviceVersion"] = SystemInfo.graphicsDeviceVersion;
        fields["graphicsMemorySize"] = SystemInfo.graphicsMemorySize.ToString();
        fields["graphicsMultiThreaded"] = SystemInfo.graphicsMultiThreaded.ToString();
        fields["graphicsShaderLevel"] = SystemInfo.graphicsShaderLevel.ToString();
        fields["maxTextureSize"] = SystemInfo.maxTextureSize.ToString();
        fields["npotSupport"] = SystemInfo.npotSupport.ToString();
        fields["operatingSystem"] = SystemInfo.operatingSystem;
        fields["processorCount"] = SystemInfo.processorCount.ToString();
        fields["processorFrequency"] = SystemInfo.processorFrequency.ToString();
        fields["processorType"] = SystemInfo.processorType;
        fields["supportedRenderTargetCount"] = SystemInfo.supportedRenderTargetCount.ToString();
        fields["supports3DTextures"] = SystemInfo.supports3DTextures.ToString();
        fields["supportsAccelerometer"] = SystemInfo.supportsAccelerometer.ToString();
        fields["supportsComputeShaders"] = SystemInfo.supportsComputeShaders.ToString();
        fields["supportsGyroscope"] = SystemInfo.supportsGyroscope.ToString();
        fields["supportsImageEffects"] = SystemInfo.supportsImageEffects.ToString();
        fields["supportsInstancing"] = SystemInfo.supportsInstancing.ToString();
        fields["supportsLocationService"] = SystemInfo.supportsLocationService.ToString();
        fields["supportsRawShadowDepthSampling"] = SystemInfo.supportsRawShadowDepthSampling.ToString();
        fields["supportsRenderTextures"] = SystemInfo.supportsRenderTextures.ToString();
        fields["supportsRenderToCubemap"] = SystemInfo.supportsRenderToCubemap.ToString();
        fields["supportsShadows"] = SystemInfo.supportsShadows.ToString();
        fields["supportsSparseTextures"] = SystemInfo.supportsSparseTextures.ToString();
        fields["supportsStencil"] = SystemInfo.supportsStencil.ToString();
        fields["supportsVibration"] = SystemInfo.supportsVibration.ToString();
    }

    public void TakeReport() {
        // A Texture2D holds native memory until destroyed, so the previous screenshot is released
        // first; with m_image left null, SubmitReport sends no image unless CaptureScreen sets a
        // new one.
        if (m_image != null) { Destroy(m_image); }
        m_image = null;

        GetDeviceInformation();

        if (m_takeScreenshot) {
            StartCoroutine(CaptureScreen());
        } else {
            StartCoroutine(SubmitReport());
        }
    }

    IEnumerator CaptureScreen() {
        // ReadPixels reads the current render target, so this waits until the frame has been fully
        // rendered before copying it.
        yield return new WaitForEndOfFrame();

        // Full-screen RGB texture without mipmaps; on a 1920x1080 screen it is 1920x1080 pixels.
        Texture2D image = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        image.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);

        m_image = image;

        // Submission starts only after m_image is set, so the screenshot is always included in
        // this path.
        StartCoroutine(SubmitReport());
    }

    IEnumerator SubmitReport() {
        // Local time in yyyyMMdd_HHmmss form, giving a name like
        // "<prefix>_screenshot_<stamp>.png".
        string date = System.DateTime.Now.ToString("yyyyMMdd_HHmmss");
        string image_filename = m_imageFilename + "_screenshot_" + date + ".png";

        WWWForm form = new WWWForm();

        // Each key is sent with its current value as a plain text field.
        for (int i = 0; i < fields.Keys.Length; i++) {
            form.AddField(fields.Keys[i], fields[fields.Keys[i]]);
        }

        if (m_image != null) {
            byte[] bytes = m_image.EncodeToPNG();
            form.AddBinaryData(m_imageFieldName, bytes, image_filename, "image/png");
        }

        // The form's own headers carry the multipart content type, so the auth header is added to
        // that same dictionary.
        Dictionary<string, string> headers = form.headers;
        // Standard HTTP Basic auth: the ASCII "user:password" string is base64-encoded. It is sent
        // only when a user name is set, and the password may be empty.
        if (m_authUser != string.Empty) {
            headers.Add("Authorization", "Basic " + System.Convert.ToBase64String(Encoding.ASCII.GetBytes(m_authUser + ":" + m_authPassword)));
        }

        // Yielding the WWW pauses the coroutine until the request finishes; using disposes it once
        // the result has been read.
        using (WWW www = new WWW(m_url, form.data, headers)) {
            yield return www;

            // A non-empty error string means the upload failed; on success, the log message states
            // whether an image was attached.
            if (!string.IsNullOrEmpty(www.error)) {
                Debug.LogError("[ BUG ] Error uploading to '" + m_url + "':\n" + www.error);
            } else if (m_image != null) {
                Debug.Log("[ BUG ] Uploaded '" + image_filename + "' to '" + m_url + "'!");
            } else {
                Debug.Log("[ BUG ] Submitted report to '" + m_url + "'!");
            }
        }
    }
}
