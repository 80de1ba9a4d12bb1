/*
 * Reusable scroll-view cell that shows one product's warehouse stock and lets the player discard
 * it. UpdateData stores the product index and finds the active Warehouse. OnEnable starts a loop
 * that, about every second frame, reloads the product's lock state, level, stock, value and share
 * of all stock. RemoveProductWarehouse empties that product's slot, lowers the total by the same
 * amount, saves, and asks the warehouse to rebuild its grid.
 */
using UnityEngine;
using System.Collections;

public class WarehouseGridItem : UIReuseScrollViewCell {
	public Warehouse warehouseObj;

	public int productIndex;
	public ProductData productData;

	[Header("제품 언락상태에 따른 출력정보")]
	public GameObject unlockObj;
	public GameObject lockObj;

	[Header("제품별 UI")]
	public UISprite productImgSprite;
	public UILabel productLvLbl;
	public UILabel stockCountLbl;
	public UILabel valueLbl;
	public UILabel ratioPercentLbl;
	public UISprite ratioPercentGuageSprite;

	public UILabel contractCountLbl;
	public UISprite contractGuageSprite;

	public override void UpdateData(IReuseCellData CellData)
	{
		WarehouseCellData cellData = CellData as WarehouseCellData;

		if(cellData == null) {
			return;
		}

		productIndex = cellData.productIdx;

		// Indexing [0] needs an active Warehouse, or the lookup fails.
		warehouseObj = NGUITools.FindActive<Warehouse> () [0];
	}

	void OnEnable () {
		StartCoroutine (InitCoroutine ());
	}

	public void LoadDefaultInfo() {
		productImgSprite.spriteName = productIndex.ToString();
		// productData is read again from DataManager on each pass, so level and unlock changes
		// show up without rebinding.
		productData = DataManager.Instance.productDataList [productIndex];
		if (productData.isUnlock) {
			unlockObj.SetActive (true);
			lockObj.SetActive (false);
		} else {
			unlockObj.SetActive (false);
			lockObj.SetActive (true);
		}
	}

	public IEnumerator InitCoroutine() {
		yield return null;
		while (true) {
			yield return null;
			LoadDefaultInfo ();
			contractCountLbl.text = "미구현..";
			contractGuageSprite.fillAmount = 0.5f;
			productLvLbl.text = productData.lv.ToString();
			stockCountLbl.text = string.Format("{0:n0}", DataManager.Instance.warehouseData.productsArray[productIndex]);
			valueLbl.text = string.Format("{0:n0}", StatManagerScript.statDB.GetProductValue(productData.index, productData.lv));
			int currentCount = DataManager.Instance.warehouseData.productsArray[productIndex];
			int totalCount = DataManager.Instance.warehouseData.totalCount;
			float ratio = 0;
			// The share is computed only when this product has stock, which avoids dividing by a
			// zero total in an empty warehouse. For example, 25 of 200 gives 0.125, shown as
			// "12.50".
			if (currentCount > 0) {
				ratio = (float)currentCount / (float)totalCount;
			}

			ratioPercentLbl.text = string.Format("{0:f2}", ratio * 100);
			ratioPercentGuageSprite.fillAmount = ratio;
			yield return null;
			
		}
	}

	public void RemoveProductWarehouse() {
		warehouseObj.uiManager.BtnPlaySound ();
		// The whole stock is taken, so the slot drops to zero, and the same amount is removed from
		// totalCount to keep the total in step.
		int delCount = DataManager.Instance.warehouseData.productsArray [productIndex];
		Debug.Log ("delCount : " + delCount);
		DataManager.Instance.warehouseData.productsArray [productIndex] -= delCount;
		DataManager.Instance.warehouseData.totalCount -= delCount;
		DataManager.Instance.SaveWarehouseData ();
		
		// The grid is rebuilt after saving so every row's share is recalculated against the new
		// total.
		warehouseObj.refreshGird ();
	}
}
