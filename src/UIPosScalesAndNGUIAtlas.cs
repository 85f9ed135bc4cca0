/*
 * Lazily created shared holder of sprite names and a button position for the screens.
 * fillSpriteNameFormat takes a value in {0}, e.g. 3 gives "btn_fill_3".
 */
using UnityEngine;

// Layout values and sprite names shared by the screens.
public class UIPosScalesAndNGUIAtlas
{
    private static UIPosScalesAndNGUIAtlas _instance;

    public static UIPosScalesAndNGUIAtlas Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UIPosScalesAndNGUIAtlas();
            }

            return _instance;
        }
    }

    public string coin = "coin";
    public string key = "key";
    public string fillSpriteNameFormat = "btn_fill_{0}";
    public Vector3 characterScreenSelectedButtonPos = new Vector3(0, -120f, 0);
}
