/*
 * Keeps at most one menu model and one trial model, each a new empty GameObject named after the
 * character and skin. Showing either kind destroys the previous one of that kind first. It also
 * records the character and skin chosen for play in the game data.
 */
using UnityEngine;

// The menus' 3D models. The art is missing, so a model is a blank object named after its
// character and skin.
public class UIModelController
{
    private static UIModelController _instance;

    GameObject menuModel;
    GameObject trialModel;

    public static UIModelController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UIModelController();
            }

            return _instance;
        }
    }

    static void Clear(GameObject model)
    {
        if (model != null)
        {
            Object.Destroy(model);
        }
    }

    static GameObject Create(Characters.CharacterType type, int themeId)
    {
        // themeId 2 gives a name ending in "_2"; two models of the same character and skin get the
        // same name.
        return new GameObject("Model_" + type + "_" + themeId);
    }

    public void ShowMenuCharacterModel(Characters.CharacterType type, int themeId)
    {
        Clear(menuModel);
        menuModel = Create(type, themeId);
    }

    public void ActivateTrailRoleModel(Characters.CharacterType type, int themeId)
    {
        Clear(trialModel);
        trialModel = Create(type, themeId);
    }

    public void ActivateTutorialPopup(bool active)
    {
        // The field is not cleared when the model is destroyed, but Unity's null check treats a
        // destroyed object as null, so this then does nothing.
        if (trialModel != null)
        {
            trialModel.SetActive(active);
        }
    }

    public void ClearTutorialPopup()
    {
        Clear(trialModel);
    }

    public void ClearModels()
    {
        Clear(menuModel);
        Clear(trialModel);
    }

    public void SelectCharacterForPlay(Characters.CharacterType type, int themeId)
    {
        GameDataInfo data = GameDataInfo.Instance;
        data.currentCharacter = (int)type;
        // The skin id is stored as the current theme index for the chosen character.
        data.currentThemeIndex = themeId;
        data.SetLastSelectedTheme(type, themeId);
        data.SaveIfDirty();
    }
}
