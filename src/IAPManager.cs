/*
 * Wraps Unity IAP for a single non-consumable product, the no-ads unlock, on a persistent object
 * created by the static constructor. init registers the product. iap and restore can use the
 * stored controller and extensions only after the store has called OnInitialized. ProcessPurchase
 * uses the isPurchase flag set in iap to tell a purchase started by the user from a restored one.
 * A purchase runs the success callback once; a restored product goes to restoreFinish, which turns
 * ads off.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager instance;

    static IAPManager()
    {
        GameObject obj = new GameObject();
        instance = obj.AddComponent<IAPManager>();
        GameObject.DontDestroyOnLoad(obj);
    }

    public IStoreController controller;
    public IExtensionProvider extensions;

    Action onIAPSuccess;
    Action onRestoreFinish;
    Action onIAPFail;

    public void init()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct("com.line.physics.comics.noads", ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Log.i("IAPManager OnInitialized");
        this.controller = controller;
        this.extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Log.i("IAPManager OnInitializeFailed " + error.ToString());
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason p)
    {
        Log.i("IAPManager OnPurchaseFailed " + product.ToString() + " " + p.ToString());
        if(onIAPFail != null)
        {
            onIAPFail();
            onIAPFail = null;
        }
    }

    /// <summary>
    /// Set by iap so that the next ProcessPurchase is treated as a new purchase, and cleared there,
    /// so later calls are handled as restores.
    /// </summary>
    bool isPurchase = false;
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Log.i("IAPManager ProcessPurchase " + e.purchasedProduct.definition.id);
        if(isPurchase)
        {
            isPurchase = false;
            if(onIAPSuccess != null)
            {
                onIAPSuccess();
                onIAPSuccess = null;
            }
        }
        else
        {
            restoreFinish(e.purchasedProduct.definition.id);
        }
        // Complete tells the purchasing system that the transaction is finished, so it is not
        // delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void iap(string id, Action onIAPSuccess, Action onIAPFail)
    {
        Log.i("IAPManager iap " + id);
        isPurchase = true;
        this.onIAPSuccess = onIAPSuccess;
        this.onIAPFail = onIAPFail;
        // controller stays null until OnInitialized has run.
        controller.InitiatePurchase(id);
    }

    public void restore(Action onRestoreFinish)
    {
        this.onRestoreFinish = onRestoreFinish;
        // Restoring uses the Apple store extension; restored products reach ProcessPurchase while
        // isPurchase is false.
        var apple = extensions.GetExtension<IAppleExtensions>();
        apple.RestoreTransactions((result)=> {
            if(result)
            {
                Log.i("IAPManager restore success");
            }
            else
            {
                Log.i("IAPManager restore fail");
            }
            if(onRestoreFinish != null)
            {
                onRestoreFinish();
                // Inside this callback onRestoreFinish is the method's parameter, which hides the
                // field, so this line clears the captured parameter.
                onRestoreFinish = null;
            }
        });
    }

    public void restoreFinish(string id)
    {
        Log.i("IAPManager onRestoreFinish " + id);
        switch(id)
        {
            case "com.line.physics.comics.noads":
                // When DISABLE_RESTORE is set, restored purchases leave ads on.
                if(!GlobalConfig.DISABLE_RESTORE)
                {
                    GameDataManager.instance.setAdsStatus(false);
                    AdsManager.instance.userTurnOffAds = true;
                }
                break;
        }
    }


}
