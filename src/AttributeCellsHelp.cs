using UnityEngine;

// The character screen's cells: name, price and unlock type, and a mask over a locked character.
public class AttributeCellsHelp : MonoBehaviour
{
    public UILabel nameLbl;
    public UILabel priceLbl;
    public UILabel unlockTypeLbl;
    public GameObject mask;

    public void InitAttributeCells()
    {
        nameLbl.text = priceLbl.text = unlockTypeLbl.text = string.Empty;
        mask.SetActive(false);
    }

    public void UpdateAttributeCells(Characters.CharacterType type)
    {
        Characters.Model model = Characters.characterData[type];
        nameLbl.text = model.name;
        priceLbl.text = model.Price.ToString();
        unlockTypeLbl.text = model.unlockType.ToString();
    }

    public void UpdateMask(Characters.CharacterType type)
    {
        mask.SetActive(!GameDataInfo.Instance.IsCharacterTypeUnlock(type));
    }
}
