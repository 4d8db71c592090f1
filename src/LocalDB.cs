/*
 * Caches the forced-guide flag from PlayerPrefs: Init loads it once, defaulting to on when the key
 * is missing, and updateGuide saves every change at once.
 */
using UnityEngine;

public class LocalDB
{
    private static bool hasInit = false;
    public static bool forceGuide = true;
    const string GUIDE = "forceGuide";

    public static void Init()
    {
        if(hasInit)
        {
            return;
        }
        hasInit = true;
        forceGuide = PlayerPrefs.GetInt(GUIDE, 1) > 0;
    }

    public static void updateGuide(bool hasGuide)
    {
        forceGuide = hasGuide;
        PlayerPrefs.SetInt(GUIDE, hasGuide ? 1 : 0);
        PlayerPrefs.Save();
    }

}
