/*
 * Shows a button for buying the no-ads product only while that product exists and can be bought,
 * and checks again whenever NO_ADS_UPDATE is broadcast. Clicking opens the shared modal dialog
 * with the product's icon, title, description and a price button. Pressing the price button
 * reports the event, closes the dialog and starts the purchase by product id. Start wires the
 * click and builds the dialog action only if the first check left the button active.
 */
using System;
using System.Collections.Generic;
using Market;
using UI.Model;
using UI.Modal;
using UnityEngine;
using UnityEngine.UI;

public class ButtonNoAds : MonoBehaviour
{
    [SerializeField] private GameObject _prefabBodyNoAds;

    private ModalDialogService _modalDialogService;
    private ModalController.ButtonAction _buyNoAds;
    private AbstractProduct _product;

    void Awake()
    {
        Messenger.AddListener(NoAdsProduct.NO_ADS_UPDATE, Refresh);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener(NoAdsProduct.NO_ADS_UPDATE, Refresh);
    }

    private void Refresh()
    {
        try
        {
            // If GameInApp.Instance is null, the exception is reported and _product keeps its last
            // value, which is null before any successful read, so the button is hidden.
            _product = GameInApp.Instance.NoAdsProduct;
        }
        catch (NullReferenceException e)
        {
            AppMetricaProxy.ReportError("GameInApp not init", e.StackTrace);
        }

        gameObject.SetActive(_product != null && _product.IsCanBuy());
    }

    void Start()
    {
        Refresh();

        if (!gameObject.active)
            return;

        _modalDialogService = FindObjectOfType<ModalDialogService>();
        GetComponent<Button>().onClick.AddListener(OpenNoAds);

        _buyNoAds = new ModalController.ButtonAction
        {
            Sprite = Resources.Load<Sprite>("Sprites/Market/money"),
            Action = OnClickBuy
        };
    }

    private void OnClickBuy()
    {
        AppMetricaSendBuy();

        _modalDialogService.Close();
        GameInApp.Instance.BuyProductID(_product.Id);
    }

    private void OpenNoAds()
    {
        AppMetricaSendOpenPanel();
        // Price and description are copied in each time the dialog opens, so they follow the
        // product's current values.
        _buyNoAds.Message = _product.PriceStr;
        _prefabBodyNoAds.GetComponent<Text>().text = _product.Description;

        _modalDialogService.Open(name, _product.Icon, _product.Title, _prefabBodyNoAds, true, _buyNoAds);
    }

    private void AppMetricaSendOpenPanel()
    {
        string name = "OpentPanelNoAds";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("ParentPanel", transform.parent.name);
        AppMetricaProxy.ReportEvent(name, parameters);
    }

    private void AppMetricaSendBuy()
    {
        string name = "ClickBuyNoAds";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("ParentPanel", transform.parent.name);
        AppMetricaProxy.ReportEvent(name, parameters);
    }
}
