/*
 * Shows Text as a 1.8 s warning unless the linked product is consumed.
 */
using UnityEngine;
using Hive.Market.UI;

public class MessageControl : MonoBehaviour {
    public ProductItem Product;
    public string Text;

    public void Show()
    {
        if (!Product.IsConsumed)
            WarningMessage.Show(Text, 1.8f);
    }
}
