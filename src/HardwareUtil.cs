/*
 * Classifies the device as having a small mobile screen: in the editor by a width under 1000
 * pixels, elsewhere by a diagonal under 6 inches.
 */
using UnityEngine;

public class HardwareUtil
{
    public static bool isSmallMobileDevice()
    {
        if (Application.isEditor) {
            return Screen.width < 1000;
        }
        return isSmallScreenAndroid();
    }

    /// <summary>
    /// Diagonal in inches by Pythagoras. Example: 1200 by 1920 pixels at 320 dpi gives 3.75 and 6
    /// inches, about 7.08.
    /// </summary>
    private static float ComputeScreenSize(float xdpi, float ydpi)
    {
        float _widthInches = Screen.width / xdpi;
        float _heightInches = Screen.height / ydpi;
        return Mathf.Sqrt(_widthInches * _widthInches + _heightInches * _heightInches);
    }

    private static bool isSmallScreenAndroid()
    {
        try {
            float xdpi;
            float ydpi;

            xdpi = ydpi = Screen.dpi;
            // Screen.dpi is 0 when unknown, so the Android display metrics are used instead; any
            // exception is logged and counts as not small.
            if (xdpi == 0) {
                xdpi = DisplayMetricsAndroid.XDPI;
                ydpi = DisplayMetricsAndroid.YDPI;
            }

            float _screenSize = ComputeScreenSize(xdpi, ydpi);
            return _screenSize < 6f;
        } catch (System.Exception e) {
            Debug.LogError(e);
        }
        return false;
    }
}
