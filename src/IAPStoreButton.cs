using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Zenrovan;

public class IAPStoreButton : MonoBehaviour, IConfirmButtonHandler, IDismissButtonHandler
{
	[System.Serializable]
	public class OnPurchaseCompletedEvent : UnityEvent<Product>
	{
	}

	[System.Serializable]
	public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
	{
	}

	public enum ButtonType
	{
		Purchase = 0, 
		Restore = 1,
		ProductInfo = 2,
	}
	
	public string productId;

	[Tooltip("The type of this button, can be either a purchase or a restore button")]
	public ButtonType buttonType;

	[Tooltip("Event fired after a successful purchase of this product")]
	public OnPurchaseCompletedEvent onPurchaseComplete;

	[Tooltip("Event fired after a failed purchase of this product")]
	public OnPurchaseFailedEvent onPurchaseFailed;

	public UnityEvent onNetworkError;
	
	[Tooltip("Consume the product immediately after a successful purchase")]
	public bool consumePurchase = true;

	[Tooltip("[Optional] Displays the localized title from the app store")]
	public Text titleText;

	[Tooltip("[Optional] Displays the localized description from the app store")]
	public Text descriptionText;

	[Tooltip("[Optional] Displays the localized price from the app store")]
	public Text priceText;

	public GameObject noEntry;
	public Image itemImage;

	private bool isRestoring;

	void Start()
	{
		var button = GetComponent<Button>();
		if (this.buttonType == ButtonType.Purchase)
		{
			if (button)
			{
				button.onClick.AddListener(this.PurchaseProduct);
			}
			if (string.IsNullOrEmpty(this.productId))
			{
				Debug.LogError("IAPButton productId is empty");
			}
			if (!IAPManager.Instance.HasProductInCatalog(this.productId))
			{
				Debug.LogWarning("The product catalog has no product with the ID \"" + this.productId + "\"");
			}
		}
        else if (this.buttonType == ButtonType.Restore)
		{
			if (button)
			{
				button.onClick.AddListener(this.Restore);
			}
		}
	}

	void OnEnable()
	{
		if (this.buttonType == ButtonType.Purchase)
        {
			IAPManager.Instance.AddButton(this);

			UpdateText();
        }
	}

	void OnDisable()
	{
        if (this.buttonType == ButtonType.Purchase)
        {
			IAPManager.Instance.RemoveButton(this);
		}
	}

	private void PurchaseProduct()
	{
		if (this.buttonType == ButtonType.Purchase)
        {
            noEntry.SetActive(false);

            if (NotificationManager.isPayAvail == false 
                && productId == IAPManager.Wheel1Chapter3456789ProductID)
            {
                NotificationManager.unlockAdReward = () =>
                {
                    int count = ZPlayerPrefs.GetInt("gg_unlock_ad_count", 0, false);
                    if (count >= 6)
                    {
                        IAPManager.Instance.PurchaseResult(productId, true);
                    }
                    else
                    {
                        ZPlayerPrefs.SetInt("gg_unlock_ad_count", count + 1);
                        UpdateText();
                    }
                };
                NotificationManager.loadAd(100);
            }
            else
            {
                IAPManager.Instance.InitiatePurchase(productId);
            }
        }
	}

	private void Restore()
	{
	}

	private void OnTransactionsRestored(bool success)
	{
		Debug.Log("Transactions restored: " + success);
		this.isRestoring = false;
	}
	
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		Debug.Log(string.Format("IAPButton.ProcessPurchase(PurchaseEventArgs {0} - {1})", e, e.purchasedProduct.definition.id));

		onPurchaseComplete.Invoke(e.purchasedProduct);
		return consumePurchase ? PurchaseProcessingResult.Complete : PurchaseProcessingResult.Pending;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Debug.Log(string.Format("IAPButton.OnPurchaseFailed(Product {0}, PurchaseFailureReason {1})", product, reason));
		this.onPurchaseFailed.Invoke(product, reason);
	}

	public void UpdateText()
    {
		if (titleText != null)
		{
			titleText.text = "购买商品";
		}

		if (descriptionText != null)
		{
			if(productId == IAPManager.Wheel1Chapter3456789ProductID || productId == IAPManager.Wheel1Chapter3456789ProductIDiOS)
            {
				descriptionText.text = Singleton<LocalizationManager>.Instance.GetLocalizedString("IAP_DESC").Replace("\\n", "\n");
			} else
			{
				descriptionText.text = "购买后获得商品";
			}
		}

		if (priceText != null)
		{
            if (buttonType == ButtonType.Purchase)
            {
                priceText.text = IAPManager.GetPriceStr(productId);
            }
            else
            {
				priceText.text = Singleton<LocalizationManager>.Instance.GetLocalizedString("RESTORE_PURCHASE").Replace("\\n", "\n");
			}
		}

		if(noEntry != null)
		{
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				noEntry.SetActive(true);
			}
			else
			{
				noEntry.SetActive(false);
			}
		}
	}

	public void OnConfirmButton(BaseEventData eventData)
	{
		PurchaseProduct();
	}

	public void OnDismissButton(BaseEventData eventData)
	{
		SendMessageUpwards("CloseMenu", SendMessageOptions.DontRequireReceiver);
	}
}
