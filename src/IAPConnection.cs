using UnityEngine;

/// <summary>
/// The game's side of the in-app store. A purchase goes to the store-billing plug-in, whose answer
/// ("dPack1".."dPack6", "lifePack", "FAIL" or "RESTORE-F") comes back to GameEngine.PurchaseCorns by
/// SendMessage, as a native plug-in delivers it. Purchasing stays set from the request until that answer,
/// and PurchaseCorns clears it.
/// </summary>
public class IAPConnection : MonoBehaviour {

	private const string PRODUCT_DIAMOND_PACK_1 = "dPack1";
	private const string PRODUCT_DIAMOND_PACK_2 = "dPack2";
	private const string PRODUCT_DIAMOND_PACK_3 = "dPack3";
	private const string PRODUCT_DIAMOND_PACK_4 = "dPack4";
	private const string PRODUCT_DIAMOND_PACK_5 = "dPack5";
	private const string PRODUCT_DIAMOND_PACK_6 = "dPack6";
	private const string PRODUCT_LIFE_PACK = "lifePack";

	private static IAPConnection _instance;

	private bool _purchasing = false;

	// Use this for initialization
	void Start () {
		_instance = this;
	}

	public static IAPConnection GetInstance(){
		return _instance;
	}

	public bool Purchasing{
		get{
			return _purchasing;
		}
		set{
			_purchasing = value;
		}
	}

	public void BuyDiamondPackage1(){
		Buy(PRODUCT_DIAMOND_PACK_1);
	}

	public void BuyDiamondPackage2(){
		Buy(PRODUCT_DIAMOND_PACK_2);
	}

	public void BuyDiamondPackage3(){
		Buy(PRODUCT_DIAMOND_PACK_3);
	}

	public void BuyDiamondPackage4(){
		Buy(PRODUCT_DIAMOND_PACK_4);
	}

	public void BuyDiamondPackage5(){
		Buy(PRODUCT_DIAMOND_PACK_5);
	}

	public void BuyDiamondPackage6(){
		Buy(PRODUCT_DIAMOND_PACK_6);
	}

	public void BuyLifePackage(){
		Buy(PRODUCT_LIFE_PACK);
	}

	public void ReadProductInfo(){
		string[] products = StoreBilling.RequestProductInfo(new string[]{PRODUCT_DIAMOND_PACK_1, PRODUCT_DIAMOND_PACK_2, PRODUCT_DIAMOND_PACK_3,
			PRODUCT_DIAMOND_PACK_4, PRODUCT_DIAMOND_PACK_5, PRODUCT_DIAMOND_PACK_6, PRODUCT_LIFE_PACK});
		Debug.Log("IAPConnection  ReadProductInfo  products=" + products.Length);
	}

	void Buy(string productId){
		Debug.Log("IAPConnection  Buy  product=" + productId);
		_purchasing = true;
		StoreBilling.Purchase(productId, PurchaseResult);
	}

	void PurchaseResult(string result){
		GameEngine.GetInstance().gameObject.SendMessage("PurchaseCorns", result);
	}
}
