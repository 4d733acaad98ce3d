/*
 * Sells two in-app products through Unity IAP: a consumable coin pack and a non-consumable that
 * turns ads off. Start reads both product ids from Constantes, registers them and starts
 * initialization with this object as the store listener. Until OnInitialized stores the controller
 * and extensions, buying does nothing and the availability and price calls report the product as
 * unavailable. A purchase raises StateManager._procesoDeCompra to 1, and both ProcessPurchase and
 * OnPurchaseFailed put it back to 0, so the flag stays up only while the store has not answered.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener {

    #region ATRIBUTOS

    private IStoreController _controladorTienda;
    private IExtensionProvider _extensionesTienda;
    private StateManager _stateManager;

    private string _idCompraCoins;
    private string _idCompraNoADS;

    #endregion

    #region FUNCIONES

    void Start () {
        _stateManager = GetComponent<StateManager>();
        _idCompraCoins = Constantes.GetIDsDeCompras(Constantes.IdsDeCompras.CompraCoins);
        _idCompraNoADS = Constantes.GetIDsDeCompras(Constantes.IdsDeCompras.CompraNoADS);

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(_idCompraCoins, ProductType.Consumable);
        builder.AddProduct(_idCompraNoADS, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    private bool EstaInicializado () {
        return _controladorTienda != null && _extensionesTienda != null;
    }

    public void BuyConsumable () {
        ComprarProducto(_idCompraCoins);
    }

    public void BuyNonConsumable () {
        ComprarProducto(_idCompraNoADS);
    }

    private void ComprarProducto (string id) {
        // Ids that are unknown or not yet buyable are ignored without raising the flag, so no
        // purchase is left marked as running.
        if (EstaDisponible(id)) {
            // BotonComprarCoins anima mientras la compra esta en proceso
            _stateManager._procesoDeCompra = 1;
            _controladorTienda.InitiatePurchase(_controladorTienda.products.WithID(id));
        }
    }

    // Los no consumibles ya comprados vuelven por ProcessPurchase
    public void RestorePurchases () {
        if (EstaInicializado()) {
            // Only the Google Play extension is asked to restore, and the callback does nothing
            // but log whether the restore succeeded.
            _extensionesTienda.GetExtension<IGooglePlayStoreExtensions>().RestoreTransactions((bool resultado) => {
                Debug.Log("Restaurar compras: " + resultado);
            });
        }
    }

    public bool EstaDisponible (string id) {
        if (!EstaInicializado()) {
            return false;
        }
        Product producto = _controladorTienda.products.WithID(id);
        return producto != null && producto.availableToPurchase;
    }

    public string RecuperarPrecioDeCompra (string id) {
        if (!EstaDisponible(id)) {
            // An empty string means the store is not initialized or the product can't be bought
            // yet.
            return string.Empty;
        }
        return _controladorTienda.products.WithID(id).metadata.localizedPriceString;
    }

    public void OnInitialized (IStoreController controller, IExtensionProvider extensions) {
        _controladorTienda = controller;
        _extensionesTienda = extensions;
    }

    public void OnInitializeFailed (InitializationFailureReason error) {
        Debug.Log("Fallo al iniciar la tienda: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args) {
        string id = args.purchasedProduct.definition.id;
        // A coin purchase always adds a fixed 500 coins, whatever the store price; an id matching
        // neither product still clears the flag and is reported as complete.
        if (id == _idCompraCoins) {
            _stateManager.gameDataRef.SumarCoins(500);
            _stateManager._audioEngine.ReproducirCajaRegistradora();
        } else if (id == _idCompraNoADS) {
            _stateManager.gameDataRef.NoADSCompradosATrue();
        }
        _stateManager._procesoDeCompra = 0;
        // Complete tells the store the product has been delivered, which lets the consumable coin
        // pack be bought again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason) {
        Debug.Log("Fallo en la compra de " + product.definition.id + ": " + failureReason);
        _stateManager._procesoDeCompra = 0;
    }
    #endregion
}
