/*
 * Buys a character or one of its skins. It picks the price and currency from the skin if one is
 * found, else from the character. It then checks and deducts the balance in GameDataInfo, records
 * the unlock, and reports success or failure to the character screen.
 */
using UnityEngine;

public partial class PurchaseHandler
{
    private static PurchaseHandler _instance;

    public static PurchaseHandler Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PurchaseHandler();
            }

            return _instance;
        }
    }

    // A skin the data lists is bought at its own price; otherwise the character is bought.
    public void PurchaseCharacter(Characters.CharacterType type, int themeId)
    {
        Characters.Model model = Characters.characterData[type];
        // A theme id of 0 or below means the base character; a positive id with no theme found
        // also falls back to the character's unlock type and price.
        CharacterTheme theme = themeId > 0 ? CharacterThemes.GetThemeForCharacter(type, themeId) : null;
        Characters.UnlockType unlockType = theme != null ? theme.unlockType : model.unlockType;
        int price = theme != null ? theme.price : model.Price;

        GameDataInfo data = GameDataInfo.Instance;
        bool coins = unlockType == Characters.UnlockType.coins;
        // Any unlock type other than coins is paid in keys; e.g. 300 keys against a price of 500
        // fails, and nothing is deducted.
        if ((coins ? data.amountOfCoins : data.amountOfKeys) < price)
        {
            Debug.Log("Not enough " + unlockType + " for " + type);
            CharacterScreenManager.Instance.CharacterPurchaseFailure();
            return;
        }

        if (coins)
        {
            data.amountOfCoins -= price;
        }
        else
        {
            data.amountOfKeys -= price;
        }

        if (theme != null)
        {
            data.UnlockThemeForCharacter(type, themeId);
        }
        else
        {
            // Only a character purchase counts toward the HaveCharacters task; a skin does not.
            data.CollectCharacterPrice(type, price);
            TasksManager.Instance.PlayerDidThis(TaskTarget.HaveCharacters, 1);
        }
        CharacterScreenManager.Instance.CharacterPurchaseSuccessful(type, themeId);
    }
}
