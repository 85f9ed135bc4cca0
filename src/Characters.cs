using System;
using System.Collections.Generic;
using UnityEngine;

public static class Characters
{
    public enum CharacterType
    {
        none = 0,
        Ben,
        Mia,
        Leo,
        Ruby,
        Max,
        Lena,
        Sam,
        Ada,
        Kai,
        Eve,
        Tom,
        Nina
    }

    public enum UnlockType
    {
        coins,
        keys
    }

    // name is also the character's CharacterType.
    [Serializable]
    public class Model
    {
        public string name;
        public int Price;
        public UnlockType unlockType;
    }

    [Serializable]
    class Data
    {
        public List<Model> characters;
    }

    public static Dictionary<CharacterType, Model> characterData;
    public static List<CharacterType> characterOrder;

    // The file lists the characters in their order.
    public static void LoadFile()
    {
        characterData = new Dictionary<CharacterType, Model>();
        characterOrder = new List<CharacterType>();
        foreach (Model model in Utils.LoadData<Data>("Characters").characters)
        {
            CharacterType type = (CharacterType)Enum.Parse(typeof(CharacterType), model.name);
            characterData[type] = model;
            characterOrder.Add(type);
        }
    }
}
