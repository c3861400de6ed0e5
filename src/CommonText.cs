/*
 * Holds the Android app key and secret as compile-time string constants.
 */
using UnityEngine;

public class CommonText
{
    public const string ShareRecAppKey_Android = "YOUR_SHAREREC_APP_KEY";
    public const string ShareRecAppSecret_Android = "YOUR_SHAREREC_APP_SECRET";
}
