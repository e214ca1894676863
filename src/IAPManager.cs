using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Zenrovan;

public class IAPManager : IStoreListener
{
	public const string Wheel1Chapter34ProductID = "com.marker.samsara.wheel1.chapter_3_4";
	public const string Wheel1Chapter56ProductID = "com.marker.samsara.wheel1.chapter_5_6";
	public const string Wheel1Chapter78ProductID = "com.marker.samsara.wheel1.chapter_7_8";
	public const string Wheel1Chapter9ProductID = "com.marker.samsara.wheel1.chapter_9";
	public const string Wheel1Chapter56789ProductID = "com.marker.samsara.wheel1.chapter_5_6_7_8_9";
	public const string Wheel1Chapter789ProductID = "com.marker.samsara.wheel1.chapter_7_8_9";
	public const string Hints10ProductID = "com.marker.samsara.hints10";
	public const string Wheel1Chapter3456789ProductID = "com.marker.samsara.wheel1.chapter_3_4_5_6_7_8_9";
	public const string Wheel1Chapter3456789ProductIDiOS = "com.marker.samsara.wheel1.chapter_3_4_5_6_7_8_9_unlock";
	public const string PurchasedLevelPrefsKey = "PurchasedLevel";

	public const string Hints5ProductID = "com.marker.samsara.hints5";
	public const string Hints12ProductID = "com.marker.samsara.hints12";
	public const string Hints25ProductID = "com.marker.samsara.hints25";
	public const string HintsInfiniteProductID = "com.marker.samsara.hints_infinite_new";

	private static IAPManager instance;

	private IStoreController controller;
	private IExtensionProvider extensions;
	private List<IAPStoreButton> activeButtons;

	private ProductCatalog catalog;

	private IAPManager()
	{
		activeButtons = new List<IAPStoreButton>();

		catalog = ProductCatalog.LoadDefaultCatalog();

		StandardPurchasingModule.Instance().useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
		NotificationManager.GetSucPayIds();
	}

	public static IAPManager Instance
    {
		get
		{
			if (instance == null)
			{
				instance = new IAPManager();
			}
			return instance;
		}
	}

	public bool IsInitialized()
	{
		return true;
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
	}

	public void OnInitializeFailed(InitializationFailureReason error)
    {
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Debug.LogWarning(string.Format("Purchase Failed, Product: {0}, Reason: {1}", product.definition.id, reason.ToString()));

		foreach(var activeButton in activeButtons)
        {
			if (activeButton.productId == product.definition.id)
            {
				activeButton.OnPurchaseFailed(product, reason);

				return;
            }
        }

		Debug.LogWarning("Failed purchase not correctly handled for product \"" + product.definition.id + "\". Add an active IAPButton to handle this failure.");
	}

	public void OnPurchaseClicked(string productId)
	{
		controller.InitiatePurchase(productId);
	}

	public IStoreController StoreController
	{
		get 
		{
			return controller;
		} 
	}

	public IExtensionProvider ExtensionProvider
	{
		get 
		{
			return extensions;
		}
	}

	public bool HasProductInCatalog(string productID)
	{
		foreach (ProductCatalogItem item in catalog.allProducts)
		{
			if (item.id == productID)
			{
				return true;
			}
		}

		return false;
	}

	public Product GetProduct(string productID)
    {
        if (controller != null)
        {
			return controller.products.WithID(productID);
		}

		return null;
	}

	public void AddButton(IAPStoreButton button)
    {
		activeButtons.Add(button);
	}

	public void RemoveButton(IAPStoreButton button)
	{
		activeButtons.Remove(button);
	}

	public void InitiatePurchase(string productID)
	{
        NotificationManager.mLog("productID=" + productID);
        NotificationManager.pay(GetPayId(productID));
	}

    public void PurchaseResult(string productId, bool flag)
    {
		if (flag)
        {
			if (productId == Wheel1Chapter34ProductID &&
				Singleton<GameSaveManager>.Instance.GetInt(PurchasedLevelPrefsKey, 0) < 40)
            {
				Singleton<GameSaveManager>.Instance.SetInt(PurchasedLevelPrefsKey, 40);
			}

			if (productId == Wheel1Chapter56ProductID &&
				Singleton<GameSaveManager>.Instance.GetInt(PurchasedLevelPrefsKey, 0) < 56)
			{
				Singleton<GameSaveManager>.Instance.SetInt(PurchasedLevelPrefsKey, 56);
			}

			if (productId == Wheel1Chapter78ProductID &&
				Singleton<GameSaveManager>.Instance.GetInt(PurchasedLevelPrefsKey, 0) < 72)
			{
				Singleton<GameSaveManager>.Instance.SetInt(PurchasedLevelPrefsKey, 72);
			}

			if (productId == Wheel1Chapter9ProductID &&
				Singleton<GameSaveManager>.Instance.GetInt(PurchasedLevelPrefsKey, 0) < 80)
			{
				Singleton<GameSaveManager>.Instance.SetInt(PurchasedLevelPrefsKey, 80);
			}

			if ((productId == Wheel1Chapter3456789ProductID || productId == Wheel1Chapter3456789ProductIDiOS) &&
				Singleton<GameSaveManager>.Instance.GetInt(PurchasedLevelPrefsKey, 0) < 80)
			{
				Singleton<GameSaveManager>.Instance.SetInt(PurchasedLevelPrefsKey, 80);
				HintsManager.AddHints(15);
			}

			if (productId == Wheel1Chapter56789ProductID || productId == Wheel1Chapter789ProductID)
			{
				if (Singleton<GameSaveManager>.Instance.GetInt(PurchasedLevelPrefsKey, 0) < 80)
				{
					Singleton<GameSaveManager>.Instance.SetInt(PurchasedLevelPrefsKey, 80);
				}
			}

			if(productId == Hints5ProductID)
            {
				HintsManager.AddHints(5);
			}

			if (productId == Hints10ProductID)
			{
				HintsManager.AddHints(10);
			}

			if (productId == Hints12ProductID)
			{
				HintsManager.AddHints(12);
			}

			if (productId == Hints25ProductID)
			{
				HintsManager.AddHints(25);
			}

			if (productId == HintsInfiniteProductID)
			{
				HintsManager.SetInfiniteHints();
			}

		}
        PlayerPrefs.Save();
        foreach (var activeButton in activeButtons)
        {
            if (activeButton.productId == productId)
            {
                Product product = new Product(new ProductDefinition(productId, ProductType.Consumable), null);
                PurchaseEventArgs a = new PurchaseEventArgs(product);
                if (flag)
                {
                    activeButton.ProcessPurchase(a);
                }
                else
                {
                    activeButton.OnPurchaseFailed(product, PurchaseFailureReason.SignatureInvalid);
                }
                return;
            }
        }
    }

    public static int GetPrice(string productId)
    {
        if (productId.Equals("com.marker.samsara.wheel1.chapter_3_4"))
        {
            return 6;
        }
        if (productId.Equals("com.marker.samsara.wheel1.chapter_5_6"))
        {
            return 6;
        }
        if (productId.Equals("com.marker.samsara.wheel1.chapter_7_8"))
        {
            return 6;
        }
        if (productId.Equals("com.marker.samsara.wheel1.chapter_9"))
        {
            return 3;
        }
        if (productId.Equals(Wheel1Chapter3456789ProductID))
        {
            return 30;
        }
        if (productId.Equals("com.marker.samsara.wheel1.chapter_5_6_7_8_9"))
        {
            return 10;
        }
        if (productId.Equals("com.marker.samsara.wheel1.chapter_7_8_9"))
        {
            return 8;
        }
        if (productId.Equals(Hints5ProductID))
        {
            return 5;
        }
        if (productId.Equals("com.marker.samsara.hints10"))
        {
            return 8;
        }
        if (productId.Equals(Hints12ProductID))
        {
            return 10;
        }
        if (productId.Equals(Hints25ProductID))
        {
            return 20;
        }
        if (productId.Equals(HintsInfiniteProductID))
        {
            return 50;
        }
        return -1;
    }

    public static string GetPriceStr(string productId)
    {
        if (NotificationManager.isPayAvail)
        {
            return GetPrice(productId) + "元";
        }
        else
        {
            if (productId == Wheel1Chapter3456789ProductID)
            {
                return "观看" + ZPlayerPrefs.GetInt("gg_unlock_ad_count", 0, false) + "/7视频";
            }
            else
            {
                return "未开放";
            }
        }
    }

    public static int GetPayId(string productId)
    {
        if (productId.Equals("com.marker.samsara.wheel1.chapter_3_4"))
        {
            return 0;
        }
        if (productId.Equals("com.marker.samsara.wheel1.chapter_5_6"))
        {
            return 1;
        }
        if (productId.Equals("com.marker.samsara.wheel1.chapter_7_8"))
        {
            return 2;
        }
        if (productId.Equals("com.marker.samsara.wheel1.chapter_9"))
        {
            return 3;
        }
        if (productId.Equals(Wheel1Chapter3456789ProductID))
        {
            return 4;
        }
        if (productId.Equals("com.marker.samsara.wheel1.chapter_5_6_7_8_9"))
        {
            return 5;
        }
        if (productId.Equals("com.marker.samsara.wheel1.chapter_7_8_9"))
        {
            return 6;
        }
        if (productId.Equals(Hints5ProductID))
        {
            return 7;
        }
        if (productId.Equals("com.marker.samsara.hints10"))
        {
            return 8;
        }
        if (productId.Equals(Hints12ProductID))
        {
            return 9;
        }
        if (productId.Equals(Hints25ProductID))
        {
            return 10;
        }
        if (productId.Equals(HintsInfiniteProductID))
        {
            return 11;
        }

        return -1;

    }

    public static string GetProductId(int id)
    {
        if(id == 0)
        {
            return "com.marker.samsara.wheel1.chapter_3_4";
        }
        if(id == 1)
        {
            return "com.marker.samsara.wheel1.chapter_5_6";
        }
        if(id == 2)
        {
            return "com.marker.samsara.wheel1.chapter_7_8";
        }
        if(id == 3)
        {
            return "com.marker.samsara.wheel1.chapter_9";
        }
        if(id == 4)
        {
            return Wheel1Chapter3456789ProductID;
        }
        if(id == 5)
        {
            return "com.marker.samsara.wheel1.chapter_5_6_7_8_9";
        }
        if(id == 6)
        {
            return "com.marker.samsara.wheel1.chapter_7_8_9";
        }
        if(id == 7)
        {
            return Hints5ProductID;
        }
        if(id == 8)
        {
            return "com.marker.samsara.hints10";
        }
        if(id == 9)
        {
            return Hints12ProductID;
        }
        if(id == 10)
        {
            return Hints25ProductID;
        }
        if (id == 11)
        {
            return HintsInfiniteProductID;
        }

        return "";
    }
}
