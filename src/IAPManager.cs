/*
 * Sets up Unity IAP with four consumable cash products and relays purchase results to whichever
 * game screen is active. Init builds the product catalog and starts initialization; the store then
 * calls back into OnInitialized, which keeps the controller that Purchase relies on. A finished
 * purchase arrives in ProcessPurchase, which reads the number out of the product id and passes it
 * to StageMain or GamePlay. A failed purchase arrives in OnPurchaseFailed, which picks the screen
 * to close from the active scene's name.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.SceneManagement;


public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one other code reaches.
    /// </summary>
    public static IAPManager instance = null;

    private IStoreController storeCtrl;
    private IAppleExtensions appleExtensions;

    private bool isGooglePlayStoreSelected;
    private string lastTransationID;
    private string lastReceipt;

    private bool isLoggedIn;
    private bool purchaseInProgress;

    public IEnumerable<Product> items;

    private bool canMakePayments;

    /// <summary>
    /// Set to 0 in OnInitialized when at least one product exists, otherwise stays -1.
    /// </summary>
    private int selectedItemIndex = -1; //items의 인덱스 

    private void Awake()
    {
        instance = this;
        // Keeps this object across scene loads, so store callbacks still reach it after the scene
        // changes between "Main" and the map scenes.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Must be called before Purchase, because storeCtrl is only assigned once the store calls
    /// OnInitialized.
    /// </summary>
    public void Init()
    {
        StandardPurchasingModule module = StandardPurchasingModule.Instance();
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        // True only on an Android device whose configured store is Google Play.
        isGooglePlayStoreSelected = Application.platform == RuntimePlatform.Android && module.androidStore == AndroidStore.GooglePlay;

        // Each generic id maps to a separate id per store. ProcessPurchase later reads the digits
        // of this generic id, so its trailing number is what the game screens receive.
        builder.AddProduct("cashitem_1", ProductType.Consumable, new IDs { { "Globalcashitem_1", AppleAppStore.Name }, { "cashitem_1", GooglePlay.Name } });
        builder.AddProduct("cashitem_2", ProductType.Consumable, new IDs { { "Globalcashitem_2", AppleAppStore.Name }, { "cashitem_2", GooglePlay.Name } });
        builder.AddProduct("cashitem_3", ProductType.Consumable, new IDs { { "Globalcashitem_3", AppleAppStore.Name }, { "cashitem_3", GooglePlay.Name } });
        builder.AddProduct("cashitem_4", ProductType.Consumable, new IDs { { "Globalcashitem_4", AppleAppStore.Name }, { "cashitem_4", GooglePlay.Name } });
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// The index refers to storeCtrl.products.all. It throws if called before initialization has
    /// succeeded or if the index is outside that array.
    /// </summary>
    public void Purchase(int selectedItemIndex)
    {
        purchaseInProgress = true;
        Debug.Log(storeCtrl);
        Debug.Log(storeCtrl.products);
        // The outcome comes back later through ProcessPurchase or OnPurchaseFailed, and each of
        // them clears purchaseInProgress.
        storeCtrl.InitiatePurchase(storeCtrl.products.all[selectedItemIndex]);
    }

    private void Refresh()
    {
    }

    private void Restore()
    {

    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        storeCtrl = controller;
        appleExtensions = extensions.GetExtension<IAppleExtensions>();

        items = controller.products.all;

        InitData(items);

        // Deferred purchases are routed to OnDeferred, whose body is empty.
        appleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        foreach (var item in controller.products.all)
        {
            if (item.availableToPurchase)
            {
                Debug.Log(string.Join(" - ",
                    new[]
                    {
                        item.metadata.localizedTitle,
                        item.metadata.localizedDescription,
                        item.metadata.isoCurrencyCode,
                        item.metadata.localizedPrice.ToString(),
                        item.metadata.localizedPriceString,
                        item.transactionID,
                        item.receipt
                    }));
            }
        }

        if (storeCtrl.products.all.Length > 0)
            selectedItemIndex = 0;

        for (int i = 0; i < storeCtrl.products.all.Length; i++)
        {
            Product item = storeCtrl.products.all[i];
            string purchase_btn; //"item 3 - $0.99" on button

            // For a product titled "item 3" priced at "$0.99", this gives "item 3 - $0.99".
            purchase_btn = string.Format("{0} - {1}", item.metadata.localizedTitle, item.metadata.localizedPriceString);

        }

        LogProductDefinitions();
    }

    /// <summary>
    /// StageMain is checked first, and GamePlay is used only when no StageMain instance exists.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        lastTransationID = e.purchasedProduct.transactionID;
        lastReceipt = e.purchasedProduct.receipt;

        purchaseInProgress = false;

        if(StageMain.instance != null)
        {
            if (StageMain.instance.m_Screen != null)
            {
                Destroy(StageMain.instance.m_Screen);
            }
            // Strips every non-digit from the product id, so "cashitem_4" becomes "4" and then 4.
            // An id with no digits would make int.Parse throw.
            StageMain.instance.OnSuccessCash(int.Parse(Regex.Replace(e.purchasedProduct.definition.id, @"\D", string.Empty)));
        }
        else if (GamePlay.Instance != null)
        {
            if (GamePlay.Instance.m_Screen != null)
            {                
                Destroy(GamePlay.Instance.m_Screen);
            }
            GamePlay.Instance.OnSuccessCash(int.Parse(Regex.Replace(e.purchasedProduct.definition.id, @"\D", string.Empty)));
        }
       
        
        // Complete tells Unity IAP the consumable is finished. It is returned even when neither
        // screen exists, so that purchase is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Scene currentScene = SceneManager.GetActiveScene(); // Check the current scene. 

        // The two scene checks are independent. A scene whose name is exactly "Main" goes to
        // GamePlay, and any name containing "Map" goes to StageMain.
        if (currentScene.name.Equals("Main"))
        {
            GamePlay.Instance.CloseScreen();
            GamePlay.Instance.BuyFail(r.ToString());
        }
        if (currentScene.name.Contains("Map"))
        {
            StageMain.instance.CloseScreen();
        }

        purchaseInProgress = false;
    }

    /// <summary>
    /// Every listed reason is ignored, so after a failure storeCtrl stays null and Purchase cannot
    /// be used.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                break;
            case InitializationFailureReason.NoProductsAvailable:
                break;
        }
    }

    // iOS에서 사용되는 함수
    private void OnTransactionsRestored(bool success)
    {
    }

    private void OnDeferred(Product item)
    {
    }

    /// <summary>
    /// Only formats each product's id and type into a local string.
    /// </summary>
    private void InitData(IEnumerable<Product> items)
    {
        foreach (var item in items)
        {
            string description = string.Format(
                "{0} - {1}",
                item.definition.id, item.definition.type);
        }
    }

    #region Login

    public void LoginResult(LoginResultState state, string errorMsg)
    {
        // Any state other than LoginSucceed sets this to false.
        this.isLoggedIn = state == LoginResultState.LoginSucceed;
    }

    #endregion

    #region OneStore Game/App Register

    public void RegisterSucceeded(string cmUserName)
    {
    }

    public void RegisterFailed(FastRegisterError error, string errorMessage)
    {
    }
    #endregion


    //Product List 출력하기 (Product는 구글 Play에 등록된 상품)
    private void LogProductDefinitions()
    {
        // Logs each product's generic id, store-specific id, type and enabled flag.
        var products = storeCtrl.products.all;
        foreach (var product in products)
        {
            Debug.Log(string.Format(
                "id: {0}\nstore-specific id: {1}\ntype: {2}\nenabled: {3}\n",
                product.definition.id,
                product.definition.storeSpecificId,
                product.definition.type.ToString(),
                product.definition.enabled ? "enabled" : "disabled"
                ));
        }
    }
}
