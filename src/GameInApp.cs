/*
 * Runs in-app purchases through Unity IAP in a singleton that survives scene loads. Awake
 * registers each real-price product from the localized assortment with the store builder and
 * starts asynchronous initialization. OnInitialized then stores the controller and builds the
 * three product groups. BuyProductID starts a purchase, and the store later calls ProcessPurchase,
 * which validates the receipt. For a valid receipt it finds the matching group product, applies
 * it, plays a sound, saves progress and broadcasts BUY_COMPLETED. Invalid receipts are reported as
 * an event and are still completed without granting anything.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;

public class GameInApp : MonoBehaviour, IStoreListener {
    private static GameInApp _instance;
    private IStoreController _storeController;
    private IExtensionProvider _storeExtensionProvider;
    /// <summary>
    /// The group arrays stay null until they are built; the public getters substitute empty arrays.
    /// </summary>
    private Market.AbstractProduct[] _groupMoneyProducts;
    private Market.AbstractProduct[] _groupSpeedX2Products;
    private Market.AbstractProduct[] _groupNoAdsProducts;
    public const string LOG_TAG = "RENTEMEX";
    public const string BUY_COMPLETED = "BUY_COMPLETED";

    public Market.AbstractProduct[] GroupMoneyProducts
    {
        // Returning an empty array instead of null lets callers iterate before the store finishes
        // initializing.
        get { return _groupMoneyProducts ?? new Market.AbstractProduct[0]; }
    }

    public Market.AbstractProduct[] GroupSpeedX2Products
    {
        get { return _groupSpeedX2Products ?? new Market.AbstractProduct[0]; }
    }

    public Market.AbstractProduct NoAdsProduct
    {
        get
        {
            // The first entry of the ads group is the no-ads product; the result is null when the
            // group is missing or empty.
            return _groupNoAdsProducts != null && _groupNoAdsProducts.Length > 0 ? _groupNoAdsProducts[0] : null;
        }
    }

    public static GameInApp Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }

        // The controller is set only in OnInitialized, so a freshly created component starts
        // initialization here.
        if (_storeController == null)
        {
            InitializePurchasing();
        }

        DontDestroyOnLoad(gameObject);
    }


    public void InitializePurchasing()
    {
        // Если мы уже инициализировали, то выходим
        if (IsInitialized())
        {
            return;
        }

        // Создаем экземпляр ConfigurationBuilder, передав конструтору экземпляр StandardPurchasingModule
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Requires GameLabel.Instance; GameLoader instantiates the label prefab before this one.
        Market.Assortment assortment = GameLabel.Instance.Assortment;
        BuilderAddProduts(builder, assortment.speeds);
        BuilderAddProduts(builder, assortment.money);
        BuilderAddProduts(builder, assortment.ads);

        // The speed group is built right away, so GroupSpeedX2Products is usable before the store
        // answers; OnInitialized builds the other groups and rebuilds this one.
        _groupSpeedX2Products = InitGroupProducts(assortment.speeds);

        UnityPurchasing.Initialize(this, builder);

    }

    /// <summary>
    /// Entries without isRealPrice are skipped and never reach the store. Each registered product
    /// uses entity.name as its id, and the isNonConsumable flag chooses between NonConsumable and
    /// Consumable.
    /// </summary>
    private void BuilderAddProduts(ConfigurationBuilder builder, params Market.ProductEntity[] productsEntity)
    {
        for (int i = 0; i < productsEntity.Length; i++)
        {
            Market.ProductEntity entity = productsEntity[i];
            if (!entity.isRealPrice)
            {
                continue;
            }

            builder.AddProduct(entity.name, entity.isNonConsumable ? ProductType.NonConsumable : ProductType.Consumable);
        }
    }

    public bool IsInitialized()
    {
        // Сообщает, были ли проинициализированы системы покупок
        return _storeController != null && _storeExtensionProvider != null;
    }


    /// <summary>
    /// The outcome arrives later through ProcessPurchase or OnPurchaseFailed; any failure here is
    /// only logged.
    /// </summary>
    public void BuyProductID(string productId)
    {
        // Если он был инициализирован, то пытаемся произвести покупку
        try
        {
            if (IsInitialized())
            {
                // Пытаемся получить Product для данного идентификатора
                var product = _storeController.products.WithID(productId);
                // если Продукт найден и он может быть куплен:
                if (product != null && product.availableToPurchase)
                {
                    Debug.unityLogger.Log(LOG_TAG, string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... запускаем процесс покупки:
                    _storeController.InitiatePurchase(product);
                }
                // в противном случае мы пишем в лог ошибку 
                else
                {
                    Debug.unityLogger.Log(LOG_TAG, "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.unityLogger.Log(LOG_TAG, "BuyProductID FAIL. Not initialized.");
            }
        }
        catch (System.Exception e)
        {
            Debug.unityLogger.Log(LOG_TAG, "BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }


    // Вызывается при успешной инициализации:
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Записываем в журнал успешный вызов данного метода
        Debug.unityLogger.Log(LOG_TAG, "OnInitialized: Completed!");

        // Сохраняем объекты соотв. переменным
        _storeController = controller;
        _storeExtensionProvider = extensions;
        initProducts();
    }

    public void RestorePurchases()
    {
        // Если Purchasing не был проинициализирован, записываем ошибку в 
        // журнал и выходим из функции
        if (!IsInitialized())
        {
            Debug.unityLogger.Log(LOG_TAG, "RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Мы вызываем в системах покупок восстановление только для Apple-устройств
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.unityLogger.Log(LOG_TAG, "RestorePurchases started ...");

            // Получаем объект для работы с расширениями
            var apple = _storeExtensionProvider.GetExtension<IAppleExtensions>();

            // Вызываем восстановление транзакций
            apple.RestoreTransactions((result) => {
                Debug.unityLogger.Log(LOG_TAG, "RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.unityLogger.Log(LOG_TAG, "RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    // Написываем в журнал случай неуспешного вызова:
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.unityLogger.Log(LOG_TAG, "OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // The validator checks receipts against the embedded store data and the application
        // identifier.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
        try
        {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            validator.Validate(args.purchasedProduct.receipt);
            // The product is granted only when Validate returns without throwing.
            ProcessApplayProduct(args.purchasedProduct.definition.id); 
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            // A rejected receipt is reported as an InvalidReceipt event, and no content is
            // granted.
            AppMetricaSend(args.purchasedProduct.definition.id);
        }

        // Complete is returned on both paths, so the store treats the transaction as finished.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.unityLogger.Log(LOG_TAG, string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }


    /// <summary>
    /// The id is looked up in the speed group, then the money group, then the no-ads group; the
    /// first match wins.
    /// </summary>
    public PurchaseProcessingResult ProcessApplayProduct(string productId)
    {
        Market.AbstractProduct abstractProduct;
        try
        {
            abstractProduct =
                _groupSpeedX2Products.FirstOrDefault(item => productId.Equals(item.Id)) ??
                _groupMoneyProducts.FirstOrDefault(item => productId.Equals(item.Id)) ??
                _groupNoAdsProducts.FirstOrDefault(item => productId.Equals(item.Id));
        } catch(System.InvalidOperationException e)
        {
            AppMetricaProxy.ReportError("ProcessApplayProduct " + productId, e.StackTrace);
            // Pending leaves the transaction open instead of finishing it.
            return PurchaseProcessingResult.Pending;
        }

        // An id found in no group is ignored and still reported as Complete.
        if (abstractProduct != null)
        {
            ApplayProduct(abstractProduct);
        }
        return PurchaseProcessingResult.Complete;
    }

    public void ApplayProduct(Market.AbstractProduct product)
    {
        // The sound, the save and the broadcast happen only when Buy reports that the product was
        // applied.
        if (product.Buy())
        {
            GameSound.Instance.PlayBuy();
            // Progress is saved immediately, so the purchase persists even if no later save
            // occurs.
            GameData.Instance.SaveMyGame();
            Messenger<Market.AbstractProduct>.Broadcast(BUY_COMPLETED, product);
        }
    }

    public IStoreController StoreController
    {
        get
        {
            return _storeController;
        }
    }

    private void initProducts()
    {
        Market.Assortment assortment = GameLabel.Instance.Assortment;
        _groupMoneyProducts = InitGroupProducts(assortment.money);
        _groupSpeedX2Products = InitGroupProducts(assortment.speeds);
        _groupNoAdsProducts = InitGroupProducts(assortment.ads);
    }

    /// <summary>
    /// Each entity goes through the product factory. Products that are not IsInited are dropped, so
    /// a group can be shorter than its entity list.
    /// </summary>
    private Market.AbstractProduct[] InitGroupProducts(params Market.ProductEntity[] productsEntity)
    {
        List<Market.AbstractProduct> result = new List<Market.AbstractProduct>();
        for (int i = 0; i < productsEntity.Length; i++)
        {
            Market.AbstractProduct product = Market.ProductFactory.GetProduct(productsEntity[i]);
            if (product.IsInited)
            {
                result.Add(product);
            }
        }

        return result.ToArray();
    }

    void AppMetricaSend(string idProduct)
    {
        string eventName = "InvalidReceipt";
        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        eventParameters.Add("ProductId", idProduct);
        AppMetricaProxy.ReportEvent(eventName, eventParameters);
    }

}
