using UnityEngine;

// The coin and key amounts; each box shows when its flag is set.
public class CoinBoxSizer : MonoBehaviour
{
    public UILabel coinLbl;
    public UILabel keyLbl;

    public void Init(bool coins, bool keys)
    {
        coinLbl.gameObject.SetActive(coins);
        keyLbl.gameObject.SetActive(keys);
        Update();
    }

    void Update()
    {
        coinLbl.text = GameDataInfo.Instance.amountOfCoins.ToString();
        keyLbl.text = GameDataInfo.Instance.amountOfKeys.ToString();
    }
}
