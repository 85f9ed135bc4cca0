using System;
using System.Collections.Generic;
using UnityEngine;

// A skin beyond a character's base skin 0.
[Serializable]
public class CharacterTheme
{
    public Characters.CharacterType character;
    public int themeId;
    public Characters.UnlockType unlockType;
    public int price;
    public string unlockDescription;
}

public static class CharacterThemes
{
    [Serializable]
    class Data
    {
        public List<CharacterTheme> themes;
    }

    static List<CharacterTheme> themes;

    public static void LoadFile()
    {
        themes = Utils.LoadData<Data>("CharacterThemes").themes;
    }

    // null for the base skin and for a skin the data lacks.
    public static CharacterTheme GetThemeForCharacter(Characters.CharacterType type, int themeId)
    {
        return themes.Find(t => t.character == type && t.themeId == themeId);
    }
}
