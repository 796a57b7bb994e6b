/*
 * Owns the Unity IAP store connection as a singleton created on first use, and grants items when
 * purchases go through. The private constructor registers two consumable and four non-consumable
 * products and starts asynchronous initialization. OnInitialized stores the controller and
 * extensions, and IsInitialized gates later calls. A purchase starts in OnPurchaseClicked and ends
 * either in ProcessPurchase, which checks the receipt and hands the product to
 * ProcessAfterPurachasing, or in OnPurchaseFailed. Each of these paths removes the scene object
 * named "CanvasOperationGuard" if it exists.
 */
using UnityEngine;
using UnityEngine.Purchasing;       //IAP処理をするために必要な拡張クラスのライブラリ
using UnityEngine.Purchasing.Security;

public class PistonIAPManager : IStoreListener
{
	//Googleストアに登録した商品ID
	private const string ItemParamReset_ProductID = ("im_paramreset");
	private const string ItemParamGetChara_ProductID00 = ("playable_character_00");
	private const string ItemParamGetChara_ProductID01 = ("playable_character_01");
	private const string ItemParamGetChara_ProductID02 = ("playable_character_02");
	private const string ItemParamGetChara_ProductID03 = ("playable_character_03");
	private const string ItemStamina_ProductID = ("im_staminaplus");
	/// <summary>
	/// Only the character products are in this list, and each is registered as NonConsumable; the
	/// reset and stamina IDs are added one by one as Consumable. ProcessPurchase matches the same
	/// constants, so a new product must be added in both places.
	/// </summary>
	private string[] ItemIDList = { ItemParamGetChara_ProductID00, ItemParamGetChara_ProductID01, ItemParamGetChara_ProductID02, ItemParamGetChara_ProductID03 };

	private IStoreController controller;
	private IExtensionProvider extensions;
	public static PistonIAPManager INSTANCE;

	/// <summary>
	/// Set true only in OnInitialized and cleared on NoProductsAvailable; IsInitialized requires
	/// it.
	/// </summary>
	private bool isNoError = false;
	
	//===============================================

	//コンストラクタ
	private PistonIAPManager(){
		//初期化処理が済んでいない場合は初期化
		InitializePurchasing();
	}
	
	//このクラスのインスタンスを取得
	public static PistonIAPManager GetInstance()
	{
		// The first call constructs the manager and starts initialization; later calls return the
		// same object even while initialization is still pending or has failed.
		if (INSTANCE == null) {
			INSTANCE = new PistonIAPManager();
		}
		return INSTANCE;
	}

	//=================================

	public string GetPriceText( string product_id )
	{
		// Returns an empty string until the store has initialized.
		if( ! IsInitialized() ){
			return string.Empty;
		}
			
		return controller.products.WithID(product_id).metadata.localizedPriceString;
	}
	
	public decimal GetPriceDecimal( string product_id )
	{
		if( ! IsInitialized() ){
			// -1 signals that the store is not yet initialized.
			return -1;
		}
		
		return controller.products.WithStoreSpecificID(product_id).metadata.localizedPrice;
	}
	
	//初期化を行う
	private void InitializePurchasing()
	{
		//既に初期化が完了している場合は処理を無視
		if (IsInitialized()) {
			return;
		}
		
		//Unity IAP 初期化
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		
		//Googleストアに登録済みの商品を登録
		builder.AddProduct(ItemParamReset_ProductID, ProductType.Consumable);
		builder.AddProduct(ItemStamina_ProductID, ProductType.Consumable);
		foreach(string itemid in ItemIDList){
			builder.AddProduct(itemid, ProductType.NonConsumable);
		}
		
		//製品概要登録済み商品をUnityIAP初期化処理メソッドに渡し初期化
		UnityPurchasing.Initialize(this, builder);
	}
	
	//初期化完了時に呼ばれる
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized.");

        // Unity IAPの初期化完了時に呼び出されます. 1度目の引数には、商品情報の取得に利用できるcontroller.products変数を含みます.
        this.controller = controller;

        // Store-specific extensionsの初期化
        this.extensions = extensions;

		// Together with the two stored references, this makes IsInitialized true.
		this.isNoError = true;
    }

    // Unity IAPの初期化が失敗したときに呼ばれます
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // 失敗の原因を示すエラーが引数に入っています.
        Debug.Log("OnInitializeFailed. Reason : " + error);

		// エラーハンドリングを行います.
        switch(error) {
        // Whatever the reason, no controller has been stored, so IsInitialized stays false; only
        // NoProductsAvailable also writes isNoError.
        case InitializationFailureReason.PurchasingUnavailable:
            // ゲーム内課金が使えない場合.
            // 課金自体が禁止されているので、ゲーム内でその旨表示して、ゲーム内課金を促さないようにして下さい.
            break;
               case InitializationFailureReason.NoProductsAvailable:
                // ゲーム内課金自体は行えるが、商品が登録されていない場合.
                this.isNoError = false;
                break;
			case InitializationFailureReason.AppNotKnown:
				break;
            default:
                break;  // その他のエラー、今回はハンドリング不要
        }
    }
	
	// BUTTON登録
	public void OnPurchaseClicked( string productID ){
		// Before initialization a click starts no purchase; it shows an OK dialog if DialogManager
		// exists and removes the guard object.
		if( ! IsInitialized() ) {
			Debug.Log("Not initialized.");
			GameObject dialogManager = GameObject.Find("DialogManager");
			if( dialogManager != null ) {
				dialogManager.GetComponent<DialogManager>().Generate( DialogManager.DIALOG_TYPE.OK_NORMAL, "Not Initialized Purchase", null );
			}
			GameObject op_guard = GameObject.Find("CanvasOperationGuard");
			if( op_guard != null ) {
				Object.Destroy( op_guard );
			}
			return;
		}

		Debug.Log("InitiatePurchase!");
		// The store reports the outcome later through ProcessPurchase or OnPurchaseFailed, not
		// through a return value.
		controller.InitiatePurchase( productID );
	}

	//購入プロセス開始メソッド
	//購入成功時に呼ばれる
	public PurchaseProcessingResult ProcessPurchase( PurchaseEventArgs e )
	{
		// 領収書検証（レシート検証）を行う
		//  成功の場合、アンロック。有効な領収書でない場合は失敗と見なす
		GameObject op_guard = GameObject.Find("CanvasOperationGuard");
		// When the check fails, no item is granted, a dialog is shown if DialogManager exists, and
		// the guard is removed before returning.
		if( IsCorrectReceipt(e) == false ) {
			Debug.Log ("Receipt Validation failed.");
			GameObject dialogManager = GameObject.Find("DialogManager");
			if( dialogManager != null ) {
				dialogManager.GetComponent<DialogManager>().Generate( DialogManager.DIALOG_TYPE.OK_NORMAL, "Failed Purchase. (Receipt detection failed.)", null );
			}
			if( op_guard != null ) {
				Object.Destroy( op_guard );
			}
			Debug.Log("No item adapted. Validation failed!!");
			// Complete is returned here too, so Unity IAP treats the transaction as finished even
			// though nothing was granted.
			return PurchaseProcessingResult.Complete;
		}
		Debug.Log ("Succeed receipt validation!");

		//購入が成功と確認できた場合、購入処理を行う。
		ProcessAfterPurachasing proaft = ProcessAfterPurachasing.getInstance();
		// Maps each product ID to what it grants: the two consumables give a stat reset and
		// stamina, and the four character IDs give Cat01, Fox01, Cow01 and Penguin01. An ID not in
		// this switch is logged and still completed.
		switch (e.purchasedProduct.definition.id) {
		case ItemParamReset_ProductID:
			proaft.ResetParam ();
			break;
		case ItemStamina_ProductID:
			proaft.UpStamina ();
			break;
		case ItemParamGetChara_ProductID00:
			proaft.GetCharacter(Data.PLAYER_CHARACTER.Cat01);
			break;
		case ItemParamGetChara_ProductID01:
			proaft.GetCharacter(Data.PLAYER_CHARACTER.Fox01);
			break;
		case ItemParamGetChara_ProductID02:
			proaft.GetCharacter(Data.PLAYER_CHARACTER.Cow01);
			break;
		case ItemParamGetChara_ProductID03:
			proaft.GetCharacter(Data.PLAYER_CHARACTER.Penguin01);
			break;
		default : 
			Debug.Log ("Product ID function is nothing");
			break;
		}


		//後始末
		if( op_guard != null ) {
			Object.Destroy( op_guard );
		}
		Debug.Log("PurchaseCompleted.");
		return PurchaseProcessingResult.Complete;
	}


    //リストア時の処理
    public void iOSRestorePurchases()
    {
		// 初期化前は何もしない（購入処理と同様）
		if( ! IsInitialized() ){
			Debug.Log("Not initialized.");
			return;
		}
		// リストアされた購入はProcessPurchaseに再度渡され、レシート検証を経て付与される
		extensions.GetExtension<IAppleExtensions>().RestoreTransactions( result => Debug.Log("RestorePurchases result: " + result) );
    }

    //購入の成否判定（不正防止）
    private bool IsCorrectReceipt(PurchaseEventArgs e)
    {
        // 購入が成功した時に、不正な購入で無いかのレシート検証を行う処理
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
	    
	    // 請求書を分析します. 
		try
		{
			// 有効な注文と見なされた場合、ノーマルプロダクトを含むすべてのプロダクトの購入情報を返します.
			// 有効でない場合、例外を投げます
			var result = validator.Validate(e.purchasedProduct.receipt);
			
			// 検証結果から、アイテムごとに処理します（わかりやすくする為にforeachで回しています、Switch文を利用してもOK）
			foreach (IPurchaseReceipt productReceipt in result) {
                // The loop only logs; the result depends solely on whether Validate threw.
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
		}
		catch (IAPSecurityException)
		{
			// Only IAPSecurityException counts as an invalid receipt here.
			Debug.Log("Invalid receipt, not unlocking content");
			return false;
		}
        return true;
    }


    // 購入失敗時の処理
    public void OnPurchaseFailed( Product p, PurchaseFailureReason failureReason )
    {
        // 失敗した原因に応じて処理を分けたい場合は、failureReasonの値で分岐処理を行います. 
        Debug.Log(string.Format("OnPurchaseFailed: FAIL." +
            "product: '{0}'," +
            " PurchaseFailureReason: {1}", p.definition.storeSpecificId, failureReason));

		// The reason is only logged; the only state change is removing the guard.
		GameObject op_guard = GameObject.Find("CanvasOperationGuard");
		if( op_guard != null ) {
			Object.Destroy( op_guard );
		}
    }

    // IAPの初期化が済んでいるか確認するメソッド
   public bool IsInitialized()
    {
        // All three must hold: both references come from OnInitialized, and isNoError is cleared
        // on NoProductsAvailable.
        return controller != null && extensions != null && isNoError;
    }

}
